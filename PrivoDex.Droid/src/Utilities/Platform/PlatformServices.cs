/*
 * Android entry point for device information, lazily created platform services, link opening,
 * timers and remote fonts. The constructor is private, and Current stays null until Init runs.
 * Each service property builds its implementation on first access and reuses it after that.
 * OpenLink passes a URL through a fixed order of handlers: the system launcher, the deep-link
 * controller, a launch with a rewritten scheme, or the in-app browser.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Utilities;
using Plugin.CurrentActivity;
using MvvmCross;
using PrivoDex.Core.Controllers;
using PrivoDex.Controls.Droid.Utilities;
using System.Net.Http;
using MvvmCross.Platforms.Android.Views;
using PrivoDex.Core.ApiLib.Services;
using IColorTheme = PrivoDex.Core.ApiLib.Models.ValueObjects.IAppColorTheme;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Models.ValueObjects;
using Xamarin.Essentials;
using App = Android.App.Application;

using MvvmCross.Presenters;
using static Android.OS.PowerManager;
using System.Linq;
using AndroidX.Core.Content.Resources;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using PrivoDex.Core.Utilities.Extensions;
using AndroidX.Fragment.App;
using Android.OS;

namespace PrivoDex.Droid.Utilities.Platform
{
    public class PlatformServices : IPlatformServices
    {
        #region Values

        private IColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
        /// <summary>
        /// Null until Init runs; calling Init again replaces the earlier instance.
        /// </summary>
        public static IPlatformServices Current { get; private set; }
        /// <summary>
        /// When set, OpenLink replaces the "http" part of a link's scheme with this value before
        /// trying to launch it.
        /// </summary>
        public string LinkSchemeOverride { get; set; }

        #region IPlatformServices

        public string DeviceVersion => global::Android.OS.Build.Model;

        /// <summary>
        /// Release name followed by the SDK level in brackets, e.g. "11 [30]".
        /// </summary>
        public string OperatingSystemVersion => global::Android.OS.Build.VERSION.Release + " [" + global::Android.OS.Build.VERSION.Sdk + "]";

        /// <summary>
        /// True when the build fingerprint contains "vbox" or "generic"; a null fingerprint gives
        /// false.
        /// </summary>
        public bool IsSimulator => (global::Android.OS.Build.Fingerprint?.Contains("vbox") ?? false) || (global::Android.OS.Build.Fingerprint?.Contains("generic") ?? false);

        #region Services

        private IFileLoader _fileLoader;

        public IFileLoader FileLoader => _fileLoader ?? (_fileLoader = new FileLoader());

        private IDialogProvider _dialogProvider;

        public IDialogProvider DialogProvider => _dialogProvider ?? (_dialogProvider = new DialogProvider());

        private IMediaPicker _mediaPicker;

        /// <summary>
        /// The media picker gets the same lazily created DialogProvider instance that this class
        /// exposes.
        /// </summary>
        public IMediaPicker MediaPicker => _mediaPicker ?? (_mediaPicker = new MediaPicker(DialogProvider));

        private IAssetDownloader _assetDownloader;

        public IAssetDownloader AssetDownloader => _assetDownloader ?? (_assetDownloader = new AssetDownloader());

        private ISharingService _sharingService;

        public ISharingService SharingService => _sharingService ?? (_sharingService = new SharingService());

        #endregion

        #endregion

        #endregion

        #region Init

        public static void Init()
        {
            Current = new PlatformServices();
        }

        private PlatformServices()
        {
        }

        #endregion

        #region IPlatformServices

        #region Network

        /// <summary>
        /// Delegates to the IHttpClientFactory registered in the MvvmCross container, which is
        /// resolved again on each call.
        /// </summary>
        public HttpClient CreateNativeHttpClient()
        {
            return Mvx.IoCProvider.Resolve<IHttpClientFactory>().CreateHttpClient();
        }

        public string GetMimeType(string path)
        {
            string extension = MimeTypeUtility.GetMimeType(path);
            return extension;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Mailto and tel links go straight to the system launcher.
        /// Any other URL is normalised by ValidateUrl and offered to the deep-link controller. If
        /// that controller does not handle it, the URL opens either in the system-preferred browser
        /// with the theme colors or, when LinkSchemeOverride is set, through the rewritten scheme.
        /// </summary>
        public Task OpenLink(string url, BrowserOptions options)
        {
            return Task.Run(async () => {
                // Init URL Validation - must contain protocol to be a link
                try
                {
                    // A string that does not parse as an absolute URI, such as "example.com",
                    // throws here. The catch lets it go on to ValidateUrl, which adds a scheme.
                    var scheme = new Uri(url).Scheme ?? string.Empty;
                    if (scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) ||
                        scheme.Equals("tel", StringComparison.OrdinalIgnoreCase))
                    {
                        // Handle mailto and tel links outside of the app. E.g. on Android: a chooser on which app to open the email/call
                        Launcher.TryOpenAsync(url);
                        return;
                    }
                }
                catch
                {
                    // ignored
                }

                // An exception from ValidateUrl is not caught here, so it faults the returned
                // task.
                var validatedUrl = ValidateUrl(url);
                // End Init URL Validation
                
                if (Mvx.IoCProvider.Resolve<IDeepLinkController>().Handle(validatedUrl))
                {
                    return;
                }

                if (string.IsNullOrEmpty(LinkSchemeOverride))
                {
                    var browserOptions = new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Show,
                        PreferredToolbarColor = Colors.AppPrimaryColor,
                        PreferredControlColor = Colors.AppPrimaryContrastColor,
                    };

                    await Browser.OpenAsync(validatedUrl, browserOptions);
                }
                else
                {
                    var overrideUrlString = validatedUrl.Scheme.ToLower().Replace("http", LinkSchemeOverride) + "://" + validatedUrl.Host + validatedUrl.PathAndQuery;
                    var overrideUrl = new Uri(overrideUrlString);
                    // Falls back to the validated URL when no app can open the rewritten one.
                    Launcher.TryOpenAsync(await Launcher.CanOpenAsync(overrideUrl.AbsoluteUri) ? overrideUrl : validatedUrl);
                }
            });
        }

        public void OpenSettings()
        {
        }

        /// <summary>
        /// Runs the callback on the main thread after the interval. Returning true schedules the
        /// next run through a new Handler, and returning false stops the timer. For example, with a
        /// 500ms interval and a callback that returns true twice and then false, it runs about 500,
        /// 1000 and 1500ms after the first call.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var handler = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
            handler.PostDelayed(() =>
            {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
                handler.Dispose();
                handler = null;
            }, (long)interval.TotalMilliseconds);
        }

        public Task<bool> AddRemoteFont(Uri fontUri, string typefaceStyle, CancellationToken cancellationToken)
        {
            return RemoteFontLoaderUtility.Current.LoadRemoteFont(fontUri, typefaceStyle, cancellationToken);
        }

        #endregion

        #region Helper
        private static Uri ValidateUrl(string urlString)
        {
            // Checks if there is protocol set in the url. If not a file link and no other valid protocol is set, http will be set
            var proto = new Regex("^\\w+://").IsMatch(urlString);
            var uri = new Uri(proto ? urlString : "http://" + urlString);
            
            return uri;
        }

        #endregion

        #endregion
    }
}
