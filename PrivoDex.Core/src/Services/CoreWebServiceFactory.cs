/*
 * Creates web service instances for callers that all share one set of logging, tracking, HTTP
 * client, configuration, device registration, authentication and S3 dependencies. Each call
 * returns a new service bound to the given parent and with its own request timeout. Open-access
 * services get neither the authentication service nor the S3 client, while secure services get
 * both. Callers such as the channel, media and app services build their URL builders from the
 * ApiBaseUrl of the service they receive here.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using System;

namespace PrivoDex.Core.Services
{
    public class CoreWebServiceFactory : ICoreWebServiceFactory
    {
         readonly ILogManager _logManager;
         readonly ITrackEventManager _trackEventManager;
        readonly IHttpClientFactory _httpClientFactory;
        readonly ICoreWebServiceConfigurationFactory<IContentLibraryWebServiceConfiguration> _serviceConfigurationFactory;
        readonly IAppDeviceRegistrationController _appDeviceRegistrationController;
                readonly IAuthenticationService _authenticationService;
         readonly IAwsS3Client _awsS3Client;

        public CoreWebServiceFactory(ILogManager logManager, ITrackEventManager trackEventManager, 
                                     IHttpClientFactory httpClientFactory, ICoreWebServiceConfigurationFactory<IContentLibraryWebServiceConfiguration> serviceConfigurationFactory, 
                                     IAppDeviceRegistrationController appDeviceRegistrationController, IAuthenticationService authenticationService,
                                     IAwsS3Client awsS3Client)
        {
            _logManager = logManager;
             _trackEventManager = trackEventManager;
            _httpClientFactory = httpClientFactory;
            _serviceConfigurationFactory = serviceConfigurationFactory;
            _appDeviceRegistrationController = appDeviceRegistrationController;
             _authenticationService = authenticationService;
             _awsS3Client = awsS3Client;
        }
        
        /// <summary>
        /// timeoutSeconds becomes a TimeSpan, so the default gives a 30 second limit and a caller
        /// passing 1000 gets 1000 seconds. The parent is passed through unchanged.
        /// </summary>
        public ICoreWebService CreateOpenAccessService(object parent, int timeoutSeconds = 30)
        {
            return new OpenAccessWebService(parent, _logManager, _trackEventManager, _httpClientFactory, _serviceConfigurationFactory, _appDeviceRegistrationController, TimeSpan.FromSeconds(timeoutSeconds));
        }

        public ISecureCoreWebService CreateSecureService(object parent, int timeoutSeconds = 30)
        {
            // Unlike the open-access service, this one is also handed the authentication service
            // and the S3 client.
            return new AuthenticationAwareWebService(parent, _logManager, _trackEventManager, _httpClientFactory, _serviceConfigurationFactory, _authenticationService, _appDeviceRegistrationController, _awsS3Client, TimeSpan.FromSeconds(timeoutSeconds));
        }
    }
}
