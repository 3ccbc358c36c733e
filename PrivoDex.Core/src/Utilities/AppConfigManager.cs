/*
 * Holds the app's configuration as a single shared instance. Initialize builds it once and loads
 * the static config from a JSON embedded resource; Current throws until that has happened.
 * FetchRemoteConfig gets the remote config from IAppRemoteConfigService, resolved from the
 * MvvmCross container, and RemoteConfig throws until a fetch succeeds. After a successful fetch,
 * RemoteConfigFetched is raised, and if a custom font name is configured, up to four font styles
 * are registered through platform services. IsOpenAccessMode raises OpenAccessModeChanged only
 * when its value actually changes.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.LoggingLib;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using MvvmCross;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Core.Utilities
{
    public class AppConfigManager : IAppConfigManager
    {
        /// <summary>
        /// LoadStaticConfig assigns this after deserialization, so it replaces any value the JSON
        /// file holds.
        /// </summary>
        private const int PersistentStoreSchemaVersion = 53;
        private static AppConfigManager _current;
        private IAppRemoteConfig _remoteConfig;
        private bool _isOpenAccessMode = true;

        private AppConfigManager(string staticConfigFilePath, Assembly staticConfigAssembly)
        {
            LoadStaticConfig(staticConfigFilePath, staticConfigAssembly);
        }

        /// <summary>
        /// The arguments are used only on the first call. Later calls return the existing instance
        /// and ignore the path and assembly passed in.
        /// </summary>
        public static IAppConfigManager Initialize(string staticConfigFilePath, Assembly staticConfigAssembly)
        {
            if (_current == null)
            {
                _current = new AppConfigManager(staticConfigFilePath, staticConfigAssembly);
            }

            return _current;
        }

        public static AppConfigManager Current
        {
            get
            {
                if (_current == null)
                {
                    throw new Exception("AppConfigManager is not initialized! Esure that Initialize is invoked first.");
                }
                return _current;
            }
        }
        public IAppStaticConfig StaticConfig { get; private set; }

        public IAppRemoteConfig RemoteConfig
        {
            get
            {
                // Callers can check IsRemoteConfigFetched to avoid this exception.
                if (_remoteConfig == null) throw new Exception("Remote config is not initialized! Ensure that FetchRemoteConfig is invoked first.");
                return _remoteConfig;
            }
            private set
            {
                _remoteConfig = value;
            }
        }
        public bool IsRemoteConfigFetched => _remoteConfig != null;
        public event EventHandler RemoteConfigFetched;
        public event EventHandler OpenAccessModeChanged;
        public bool IsOpenAccessMode
        {
            get => _isOpenAccessMode;
            set
            {
                if (_isOpenAccessMode == value) return;
                _isOpenAccessMode = value;
                OpenAccessModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }


        public async Task<bool> FetchRemoteConfig()
        {
            // RemoteConfigFetched is raised before any font is requested, so its handlers run
            // while custom fonts may not be registered yet.
            var fetchRemoteConfigSuccessfull = await LoadRemoteConfig();

            if (fetchRemoteConfigSuccessfull)
            {
                RemoteConfigFetched?.Invoke(this, EventArgs.Empty);
            }

            // Attempt load fonts to system
            if (fetchRemoteConfigSuccessfull && !string.IsNullOrEmpty(AppConfigManager.Current.StaticConfig.CustomFontName))
            {
                try
                {
                    // Each style URL has the form "{base}/{name}/{name}-{Style}.ttf"; for name
                    // Foo, the Bold URL is "{base}/Foo/Foo-Bold.ttf". A style whose string is not
                    // an absolute URI is skipped. An exception from any font request stops the
                    // remaining styles and is swallowed, so the return value reflects only the
                    // remote config fetch.
                    var fontBaseUrl = AppConfigManager.Current.StaticConfig.CustomFontBaseUrl;
                    var remoteFontName = AppConfigManager.Current.StaticConfig.CustomFontName;
                    
                    if(Uri.TryCreate(fontBaseUrl + "/" + remoteFontName + "/" + remoteFontName + "-Regular.ttf", UriKind.Absolute, out var remotefontRegularUri)) 
                        await GetRemoteFont(remotefontRegularUri, "Regular");
                    
                    if(Uri.TryCreate(fontBaseUrl + "/" + remoteFontName + "/" + remoteFontName + "-Bold.ttf", UriKind.Absolute, out var remoteFontBoldUri)) 
                        await GetRemoteFont(remoteFontBoldUri, "Bold");

                    if(Uri.TryCreate(fontBaseUrl + "/" + remoteFontName + "/" + remoteFontName + "-Italic.ttf", UriKind.Absolute, out Uri remoteFontItalicUri)) 
                        await GetRemoteFont(remoteFontItalicUri, "Italic");
                    
                    if(Uri.TryCreate(fontBaseUrl + "/" + remoteFontName + "/" + remoteFontName + "-BoldItalic.ttf", UriKind.Absolute, out Uri remoteFontBoldItalicUri)) 
                        await GetRemoteFont(remoteFontBoldItalicUri, "BoldItalic");
                }
                catch (Exception)
                {
                }
            }

            return fetchRemoteConfigSuccessfull;
        }

        private void LoadStaticConfig(string staticConfigFilePath, Assembly staticConfigAssembly)
        {
            // The file is read once as a string. Each section below is then parsed from it by
            // name.
            var staticConfigFile = EmbededResourceLoader.GetFileAsString(staticConfigFilePath, staticConfigAssembly);

            var appStaticConfig = GetConfigValueObject<AppStaticConfig>(staticConfigFile, "config");
            var urbanAirshipConfig = GetConfigValueObject<AirshipConfig>(staticConfigFile, "urbanAirshipConfig");
            var appCenterConfig = GetConfigValueObject<AppCenterConfigDTO>(staticConfigFile, "appCenterConfig");
            var syslogConfig = GetConfigValueObject<SyslogConfig>(staticConfigFile, "syslogConfig");
            var branchIoConfig = GetConfigValueObject<BranchIoConfig>(staticConfigFile, "branchIoConfig");
            var awsS3Config = GetConfigValueObject<AwsS3Config>(staticConfigFile, "awsS3Config");

            appStaticConfig.Airship = urbanAirshipConfig;
            // AppCenter is wrapped in an AppCenterConfig built from the DTO, while the other
            // sections are assigned as deserialized.
            appStaticConfig.AppCenter = new AppCenterConfig(appCenterConfig);
            appStaticConfig.Syslog = syslogConfig;
            appStaticConfig.BranchIo = branchIoConfig;
            appStaticConfig.AwsS3 = awsS3Config;
            appStaticConfig.PersistentStoreSchemaVersion = PersistentStoreSchemaVersion;

            StaticConfig = appStaticConfig;
        }

        /// <summary>
        /// Reparses the whole file on every call. If the section name is absent,
        /// jobject[configPath] is null, and ToString throws a NullReferenceException.
        /// </summary>
        private T GetConfigValueObject<T>(string configFileString, string configPath)
        {
            var jobject = JObject.Parse(configFileString);
            return JsonConvert.DeserializeObject<T>(jobject[configPath].ToString());
        }
        private async Task<bool> LoadRemoteConfig()
        {
            var remoteConfig = await Mvx.IoCProvider.Resolve<IAppRemoteConfigService>().GetRemoteConfig(CancellationToken.None);
            // A null result returns false and leaves any previously fetched RemoteConfig in place.
            if (remoteConfig == null) return false;

            RemoteConfig = remoteConfig;
            return true;
        }

        /// <summary>
        /// Returns the platform task unawaited, so its failures surface in FetchRemoteConfig's try
        /// block.
        /// </summary>
        private Task GetRemoteFont(Uri fontUri, string typefaceStyle)
        {
            return Mvx.IoCProvider.Resolve<IPlatformServices>()
                .AddRemoteFont(fontUri, typefaceStyle, CancellationToken.None);
        }
    }
}
