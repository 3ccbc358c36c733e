/*
 * Registers the mobile app's device with the backend and manages push-notification registration
 * for an account, returning the device id the server assigns. Each public call builds a fresh
 * WebApiService whose header delegate stamps JSON accept, app id and account id headers, and adds
 * a bearer header only on the authenticated registration path. All of these requests share one
 * AuthenticationToken owned by this instance. Authenticate fills that token, and SignOut clears
 * it. GetAppDeviceId runs a registration request, retries it once after re-authenticating on a 401
 * and once more on a 408, and then reads the Guid from the JSON reply.
 */
using System;
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using Newtonsoft.Json;

namespace PrivoDex.Core.Services
{
    public class AppDeviceRegistrationService : IAppDeviceRegistrationService
    {
        private readonly ILogger _logger;
        private readonly ILogManager _logManager;
        private readonly ITrackEventManager _trackEventManager;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// Token shared by every request this instance sends; it is created here and never
        /// replaced, so Reset and re-authentication change it in place.
        /// </summary>
        private readonly IAuthenticationToken _authenticationToken;
        private readonly IAppConfigManager _appConfigManager;
        /// <summary>
        /// Second config manager used only for the UniAppId header; URLs always come from
        /// _appConfigManager.
        /// </summary>
        private readonly IAppConfigManager _uniAppConfigManager;

        public AppDeviceRegistrationService(ILogManager logManager, ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, IAuthenticationService authenticationService, IAppConfigManager appConfigManager, IAppConfigManager uniAppConfigManager)
        {
            _logger = logManager.GetLog();
            _logManager = logManager;
            _trackEventManager = trackEventManager;
            _httpClientFactory = httpClientFactory;
            _authenticationService = authenticationService;
            _appConfigManager = appConfigManager;
            _uniAppConfigManager = uniAppConfigManager;
            _authenticationToken = new AuthenticationToken();
        }

        public async Task<bool> Authenticate()
        {
            // Resetting first matters because GetAuthenticationToken returns at once for a token
            // already Authenticated, so without it no fresh sign-in would happen.
            _authenticationToken.Reset();
            await _authenticationService.GetAuthenticationToken(_authenticationToken);
            return _authenticationToken.State == AuthenticationTokenState.Authenticated;
        }

        public Task<IAccountAppDevice> RegisterAppDevice(Guid accountId, DeviceRegistrationModelDTO dto)
        {
            return RegisterAppDevice(accountId, dto, CancellationToken.None);
        }

        public async Task<IAccountAppDevice> RegisterAppDevice(Guid accountId, DeviceRegistrationModelDTO dto, CancellationToken cancellationToken)
        {
            // The delegate reads _authenticationToken when it runs, not when it is created, so a
            // retry after Authenticate can pick up the new token.
            var webApiService = CreateWebApiService((httpRequestHeaders) =>
            {
                return SetAuthenticatedRequestHeaders(httpRequestHeaders, accountId);
            });
            
            // Uses the authenticated ApiBaseUrl; a failed or unparsable reply yields Guid.Empty
            // instead of an exception.
            var appDeviceId = await GetAppDeviceId(
                () => webApiService.Post($"{_appConfigManager.StaticConfig.ApiBaseUrl}/appdevices/mobileapp", dto, cancellationToken));

            return new AccountAppDevice(accountId) {AppDeviceId = appDeviceId, LastUpdated = DateTime.UtcNow };
        }

        public Task<IAccountAppDevice> RegisterGuestAppDevice(Guid accountId, DeviceRegistrationModelDTO dto)
        {
            return RegisterGuestAppDevice(accountId, dto, CancellationToken.None);
        }

        public Task<bool> DeregisterAppDevicesForPNs(Guid accountId, DeregisterDevicesForPNsDTO dto)
        {
            return DeregisterAppDevicesForPNs(accountId, dto, CancellationToken.None);
        }

        public Task<bool> RegisterAppDevicesForPNs(Guid accountId, RegisterDevicesForPNsDTO dto)
        {
            return RegisterAppDevicesForPNs(accountId, dto, CancellationToken.None);
        }

        public void SignOut()
        {
            _authenticationToken.Reset();
        }

        /// <summary>
        /// Guest path, which uses NoAuthApiBaseUrl with no Authorization header; a 401 still
        /// triggers Authenticate and a retry inside GetAppDeviceId.
        /// </summary>
        private async Task<IAccountAppDevice> RegisterGuestAppDevice(Guid accountId, DeviceRegistrationModelDTO dto, CancellationToken cancellationToken)
        {
            var webApiService = CreateWebApiService((httpRequestHeaders) =>
            {
                return SetRequestHeaders(httpRequestHeaders, accountId);
            });
            
            var webAppDevice = await GetAppDeviceId(
                () => webApiService.Post($"{_appConfigManager.StaticConfig.NoAuthApiBaseUrl}/appdevices/mobileapp", dto, cancellationToken));

            return new AccountAppDevice(accountId) {AppDeviceId = webAppDevice, LastUpdated = DateTime.UtcNow };
        }

        private async Task<bool> DeregisterAppDevicesForPNs(Guid accountId, DeregisterDevicesForPNsDTO dto, CancellationToken cancellationToken)
        {
            var webApiService = CreateWebApiService((httpRequestHeaders) =>
            {
                return SetRequestHeaders(httpRequestHeaders, accountId);
            });

            var response = await webApiService.Post($"{_appConfigManager.StaticConfig.NoAuthApiBaseUrl}/appdevices/deregisterforpn", dto, cancellationToken);
            // True only for a non-null response with a success status; these push-notification
            // calls are never retried.
            return response?.IsSuccessStatusCode == true;
        }

        private async Task<bool> RegisterAppDevicesForPNs(Guid accountId, RegisterDevicesForPNsDTO dto, CancellationToken cancellationToken)
        {
            var webApiService = CreateWebApiService((httpRequestHeaders) =>
            {
                return SetRequestHeaders(httpRequestHeaders, accountId);
            });

            var response = await webApiService.Post($"{_appConfigManager.StaticConfig.NoAuthApiBaseUrl}/appdevices/registerforpn", dto, cancellationToken);
            return response?.IsSuccessStatusCode == true;
        }

        private WebApiService CreateWebApiService(WebApiService.SetRequestHeaders setRequestHeadersDelegate)
        {
            // A new service is built for each call with a 30-second timeout, so no header state
            // carries over between calls.
            return new WebApiService(_logManager, _trackEventManager, _httpClientFactory, TimeSpan.FromSeconds(30)) { SetRequestHeadersDelegate = setRequestHeadersDelegate };
        }

        private Task SetAuthenticatedRequestHeaders(HttpRequestHeaders httpRequestHeaders, Guid accountId)
        {
            // If the token is not Authenticated, the request goes out without Authorization but
            // with the other headers.
            if (_authenticationToken != null && _authenticationToken.State == AuthenticationTokenState.Authenticated)
                httpRequestHeaders.Authorization = new AuthenticationHeaderValue(_authenticationToken.TokenType, _authenticationToken.AccessToken);

            return SetRequestHeaders(httpRequestHeaders, accountId);
        }

        private Task SetRequestHeaders(HttpRequestHeaders httpRequestHeaders, Guid accountId)
        {
            httpRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The library id header carries the account id passed in by the caller, not a
            // configured library id.
            httpRequestHeaders.Add(CoreWebServiceHeaderKeys.LordalixUniAppIdHeaderKey, _uniAppConfigManager.StaticConfig.UniAppId.ToString());
            httpRequestHeaders.Add(CoreWebServiceHeaderKeys.LordalixLibraryIdHeaderKey, accountId.ToString());

            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Makes at most three attempts: the first try, one after re-authenticating on 401, and one
        /// on 408. For example, a 401 followed by a 408 leads to a third call, and that call's
        /// result is used whatever it is.
        /// </summary>
        private async Task<Guid> GetAppDeviceId(Func<Task<WebApiServiceResponse>> getAppDeviceIdRequest)
        {
            _logger.Debug($"Executing app device registration request");
            var startTime = DateTime.Now;
            var response = await getAppDeviceIdRequest();

            if (response?.StatusCode == HttpStatusCode.Unauthorized)
            {
                _logger.Debug($"App device registration request attempts to authenticate");
                await Authenticate();
                response = await getAppDeviceIdRequest();
            }
            
            // This check runs after the 401 branch, so it sees the response from the
            // post-authentication retry when there was one.
            if (response?.StatusCode == HttpStatusCode.RequestTimeout)
            {
                _logger.Debug($"App device registration request retry due to request timeout");
                response = await getAppDeviceIdRequest();
            }

            _logger.Debug($"App device registration request completed. StatusCode = {response?.StatusCode}, Request duration = {DateTime.Now - startTime}");

            // A null response becomes an empty string, which Json.NET deserializes to null, so the
            // method returns Guid.Empty.
            var content = JsonConvert.DeserializeObject<CoreWebServiceResponse<Guid>>(response?.Content ?? string.Empty);
            return content?.Data ?? Guid.Empty;
        }
    }
}
