/*
 * Secure web service that adds device, library and app id headers to every request and reacts to
 * 401 replies by re-authenticating. For HTTP operations it logs each attempt, and after a 401 it
 * calls Authenticate and retries once, returning the second response as-is. File uploads go to S3
 * under a "public/" key prefix. Their outcomes are turned into status-code responses so callers
 * can treat them like HTTP results. The header methods are virtual, and SetRequestHeaders calls
 * them in a fixed order before the base headers.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Exceptions;

namespace PrivoDex.Core.Services
{
    public class AuthenticationAwareWebService : AbstractSecureCoreWebService
    {
        /// <summary>
        /// Public entry point; it builds the secure configuration from the factory, which the later
        /// cast to IContentLibraryWebServiceConfiguration relies on.
        /// </summary>
        public AuthenticationAwareWebService(object parent, ILogManager logManager, ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, ICoreWebServiceConfigurationFactory<IContentLibraryWebServiceConfiguration> serviceConfigurationFactory, IAuthenticationService authenticationService, IAppDeviceRegistrationController deviceRegistrationController, IAwsS3Client s3Client, TimeSpan requestTimeout = default)
            : this(parent, logManager, trackEventManager, httpClientFactory, serviceConfigurationFactory.CreateSecureServiceConfiguration(), authenticationService, deviceRegistrationController, s3Client, requestTimeout)
        {
        }
        
        protected AuthenticationAwareWebService(object parent, ILogManager logManager, ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, IContentLibraryWebServiceConfiguration serviceConfiguration, IAuthenticationService authenticationService, IAppDeviceRegistrationController deviceRegistrationController, IAwsS3Client s3Client, TimeSpan requestTimeout = default)
            : base(parent, logManager, trackEventManager, httpClientFactory, serviceConfiguration, authenticationService, requestTimeout)
        {
            DeviceRegistrationController = deviceRegistrationController;
            S3Client = s3Client;
        }

        protected IAppDeviceRegistrationController DeviceRegistrationController { get; }
        protected IAwsS3Client S3Client { get; }
        
        protected override async Task SetRequestHeaders(System.Net.Http.Headers.HttpRequestHeaders requestHeaders)
        {
            // The device header comes first, then the library and app ids, and the base class adds
            // its headers last.
            await SetAppDeviceHeader(requestHeaders);
            await SetContentLibraryHeader(requestHeaders);
            
            await base.SetRequestHeaders(requestHeaders);
        }

        protected override IAuthenticationToken CreateAuthenticationToken()
        {
            return new AuthenticationToken();
        }

        protected override async Task<WebApiServiceResponse> ExecuteFileUploadOperation(string fileKey, string filePath, Action<int> percentProgressCallback, CancellationToken cancellationToken)
        {
            // reached end of authenticated session, do not try again
            if (AuthenticationToken.State != AuthenticationTokenState.Authenticated)
                return new WebApiServiceResponse(HttpStatusCode.Unauthorized);
            
            try
            {
                await S3Client.Put($"public/{fileKey}", filePath, null, percentProgressCallback, cancellationToken);
                return new WebApiServiceResponse(HttpStatusCode.OK);
            }
            catch (S3UploadUnauthorizedException e)
            {
                // An S3 authorization failure is reported as 401, and any other failure as 400
                // after its message is logged.
                return new WebApiServiceResponse(HttpStatusCode.Unauthorized);
            }
            catch (Exception e)
            {
                Logger.Debug(e.Message);
                return new WebApiServiceResponse(HttpStatusCode.BadRequest);
            }
        }
        
        protected override async Task<WebApiServiceResponse> ExecuteHttpRequestOperation(string operationName, HttpRequestOperation request)
        {
            // Wraps the caller's request so that each attempt, including the retry, logs its
            // status code or a null result.
            var requestAttempt = new HttpRequestOperation(async () =>
            {
                var attemptResponse = await request();

                if (attemptResponse == null)
                    Logger.Debug($"{ParentType}: returned null");
                else
                    Logger.Debug($"{ParentType}: returned StatusCode = {(int)attemptResponse.StatusCode}");

                return attemptResponse;
            });
            
            Logger.Debug($"{ParentType}: {operationName}");
            var startTime = DateTime.Now;
            WebApiServiceResponse response = await requestAttempt();

            // if we were unauthorized, request a new token and retry - must do this outside of the setRequestHeader method, hence not calling base implementation
            if (response?.StatusCode == HttpStatusCode.Unauthorized)
            {
                Logger.Debug($"{ParentType}: attempt authentication");
                await Authenticate();
                // Only one retry: if it also returns 401, that response goes back to the caller.
                response = await requestAttempt();
            }
            
            Logger.Debug($"{ParentType}: {operationName} returned StatusCode = {response?.StatusCode}, Request duration = {DateTime.Now - startTime}");
            return response;
        }

        protected virtual Task SetContentLibraryHeader(System.Net.Http.Headers.HttpRequestHeaders requestHeaders)
        {
            // Null or empty ids are skipped, so the header is simply left out instead of being
            // sent empty.
            var libraryId = ((IContentLibraryWebServiceConfiguration)ServiceConfiguration).LibraryId;
            if (!libraryId.IsNullOrEmpty())
                requestHeaders.Add(CoreWebServiceHeaderKeys.LordalixLibraryIdHeaderKey, libraryId.ToString());

            var uniAppId = ((IContentLibraryWebServiceConfiguration)ServiceConfiguration).UniAppId;
            if (!uniAppId.IsNullOrEmpty())
                requestHeaders.Add(CoreWebServiceHeaderKeys.LordalixUniAppIdHeaderKey, uniAppId.ToString());
            
            return Task.CompletedTask;
        }
        
        protected virtual async Task SetAppDeviceHeader(System.Net.Http.Headers.HttpRequestHeaders requestHeaders)
        {
            // Asks the registration controller for the device id on every request, so a newly
            // registered device is picked up without rebuilding this service.
            var appDeviceId = await DeviceRegistrationController.GetAppDeviceId();
            if (!appDeviceId.IsNullOrEmpty())
                requestHeaders.Add(CoreWebServiceHeaderKeys.LordalixUserDeviceIdHeaderKey, appDeviceId.ToString());
        }
    }
}
