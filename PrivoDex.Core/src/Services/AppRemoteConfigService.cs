/*
 * Gets the mobile app's remote configuration from an open-access endpoint and caches it in a state
 * store. A fresh download is saved with a UTC timestamp. If the download fails, the last saved
 * copy is used instead. Whichever copy is chosen is translated against RemoteAssetsBaseUrl into
 * the app model, and null is returned when neither is available.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;

namespace PrivoDex.Core.Services
{
    internal class AppRemoteConfigService : IAppRemoteConfigService
    {
        private readonly IStateDataStore<IAppRemoteConfigState> _remoteConfigStateStore;
        private readonly IAppConfigManager _appConfigManager;
        private readonly ICoreWebService _openAccessCoreWebService;
        private readonly ITrackEventManager _trackEventManager;

        public AppRemoteConfigService(IStateDataStore<IAppRemoteConfigState> remoteConfigStateStore, IAppConfigManager appConfigManager, ICoreWebServiceFactory coreWebServiceFactory, ITrackEventManager trackEventManager)
        {
            _remoteConfigStateStore = remoteConfigStateStore;
            _appConfigManager = appConfigManager;
            // Passes itself and 30 to the factory to get an open-access service used for every
            // config fetch.
            _openAccessCoreWebService = coreWebServiceFactory.CreateOpenAccessService(this, 30);
            _trackEventManager = trackEventManager;
        }
        
        public async Task<IAppRemoteConfig> GetRemoteConfig(CancellationToken cancellationToken)
        {
            // This private overload never throws; any failure arrives as null and is reported as a
            // handled exception.
            var appRemoteConfigDTO = await GetRemoteConfig();

            // The stored state is restored on every call, because it is either updated with the
            // fresh copy or used as the fallback.
            var appRemoteConfigState = await _remoteConfigStateStore.Restore();

            if (appRemoteConfigDTO != null)
            {
                appRemoteConfigState.LastUpdated = DateTime.UtcNow;
                appRemoteConfigState.AppRemoteConfig = appRemoteConfigDTO;
                await _remoteConfigStateStore.Save(appRemoteConfigState);
            }
            else
            {
                appRemoteConfigDTO = appRemoteConfigState.AppRemoteConfig;
            }
            
            // Null only when the fetch failed and nothing was ever saved.
            if (appRemoteConfigDTO == null)
                return null;

            var appRemoteConfig = await AppRemoteConfigDTOTranslator.Translate(appRemoteConfigDTO, _appConfigManager.StaticConfig.RemoteAssetsBaseUrl);
            
            return appRemoteConfig;
        }

        private async Task<AppRemoteConfigDTO> GetRemoteConfig()
        {
            try
            {
                var remoteConfigUrl = $"{_openAccessCoreWebService.ApiBaseUrl}/v1/config/mobileapp";
                return await _openAccessCoreWebService.Get<AppRemoteConfigDTO>(remoteConfigUrl);
            }
            catch (Exception e)
            {
                _trackEventManager.TrackHandledExceptionEvent(e);
                return null;
            }
        }
    }
}
