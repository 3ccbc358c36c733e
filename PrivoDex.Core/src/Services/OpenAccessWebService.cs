/*
 * Web service that calls the API without user authentication, marking each request instead with
 * device and content-scope headers. The header step adds the app device id, then the content
 * library id and app id, then whatever the base class sets. Each of these headers is added only
 * when its value is not empty. Requests run directly, with debug logs of the operation name,
 * status code and elapsed time. Any file upload throws NotSupportedException.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using System;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    public class OpenAccessWebService : AbstractCoreWebService
    {
        /// <summary>
        /// Asks the factory for the unauthenticated configuration, the one built on
        /// NoAuthApiBaseUrl, and hands off to the protected constructor, which subclasses can call
        /// with another configuration.
        /// </summary>
        public OpenAccessWebService(object parent, ILogManager logManager, 
                                    ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, 
                                    ICoreWebServiceConfigurationFactory<IContentLibraryWebServiceConfiguration> serviceConfigurationFactory, 
                                    IAppDeviceRegistrationController deviceRegistrationController, TimeSpan requestTimeout)
            : this(parent, logManager, trackEventManager, httpClientFactory, 
                serviceConfigurationFactory.CreateServiceConfiguration(), deviceRegistrationController, requestTimeout)
        {

        }

        protected OpenAccessWebService(object parent, ILogManager logManager, 
                                       ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, 
                                       IContentLibraryWebServiceConfiguration serviceConfiguration, IAppDeviceRegistrationController deviceRegistrationController, 
                                       TimeSpan requestTimeout)
            : base(parent, logManager, trackEventManager, httpClientFactory, serviceConfiguration, requestTimeout)
        {
            DeviceRegistrationController = deviceRegistrationController;
        }

        protected IAppDeviceRegistrationController DeviceRegistrationController { get; }
        
        protected override async Task SetRequestHeaders(HttpRequestHeaders requestHeaders)
        {
            // These headers go in before the base class's; both helpers are virtual so a subclass
            // can change or drop either one.
            await SetAppDeviceHeader(requestHeaders);
            await SetContentLibraryHeader(requestHeaders);
            await base.SetRequestHeaders(requestHeaders);
        }
        
        protected override Task<WebApiServiceResponse> ExecuteFileUploadOperation(string fileKey, string filePath, Action<int> percentProgressCallback, 
                                                                                    CancellationToken cancellationToken)
        {
            // Any upload through this service throws, so a file upload needs a service from
            // CreateSecureService, as MediaAttachmentService uses.
            throw new NotSupportedException();
        }
        
        protected override async Task<WebApiServiceResponse> ExecuteHttpRequestOperation(string operationName, HttpRequestOperation request)
        {
            Logger.Debug($"{ParentType}: {operationName}");
            // The duration is wall-clock time from local DateTime.Now, logged as a TimeSpan.
            var startTime = DateTime.Now;

            var response = await request();

            // The null-conditional keeps this log line from throwing when the request yields no
            // response; a null response is still returned to the caller.
            Logger.Debug($"{ParentType}: {operationName} returned StatusCode = {response?.StatusCode}, Request duration = {DateTime.Now - startTime}");

            return response;
        }

        protected virtual Task SetContentLibraryHeader(HttpRequestHeaders requestHeaders)
        {
            // The cast holds because every constructor only accepts an
            // IContentLibraryWebServiceConfiguration.
            var libraryId = ((IContentLibraryWebServiceConfiguration) ServiceConfiguration).LibraryId;
            // An empty library id leaves the header out rather than sending an empty value; the
            // app id below follows the same rule.
            if (!libraryId.IsNullOrEmpty())
                requestHeaders.Add(CoreWebServiceHeaderKeys.LordalixLibraryIdHeaderKey, libraryId.ToString());

            var uniAppId = ((IContentLibraryWebServiceConfiguration)ServiceConfiguration).UniAppId;
            if (!uniAppId.IsNullOrEmpty())
                requestHeaders.Add(CoreWebServiceHeaderKeys.LordalixUniAppIdHeaderKey, uniAppId.ToString());

            return Task.CompletedTask;
        }

        protected virtual async Task SetAppDeviceHeader(HttpRequestHeaders requestHeaders)
        {
            // The device id comes from the registration controller each time headers are set, and
            // the header is skipped if it is empty.
            var appDeviceId = await DeviceRegistrationController.GetAppDeviceId();

            if (!appDeviceId.IsNullOrEmpty())
                requestHeaders.Add(CoreWebServiceHeaderKeys.LordalixUserDeviceIdHeaderKey, appDeviceId.ToString());
        }
    }
}
