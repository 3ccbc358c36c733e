/*
 * Starts the Android application and routes incoming links. On creation, the application object
 * loads the embedded config, then brings up logging, platform services, current-activity tracking,
 * event tracking and the UI-thread record, and finally sets up image loading and push
 * notifications. The deep-link activity inspects each incoming URI. Share links are forwarded to
 * MainActivity as an intent extra, after any running view presenter is ready. Other links are
 * offered to external apps through a chooser. The activity finishes itself in every case, whether
 * the link was handled, skipped or failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Xamarin.Android.Net;
using PrivoDex.BrandedApp.Droid.Framework;
using PrivoDex.BrandedApp.Shared.Framework;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Utilities;
using PrivoDex.Droid.Logging;
using PrivoDex.Droid.Services;
using PrivoDex.Droid.Utilities;
using PrivoDex.Droid.Utilities.Platform;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using Plugin.CurrentActivity;

namespace PrivoDex.BrandedApp.Droid
{
    /// <summary>
    /// Points the manifest at the network security config resource, which governs the app's network
    /// connections.
    /// </summary>
    [Application(NetworkSecurityConfig = "@xml/network_security_config")]
    public class MainApplication : MvxAndroidApplication<BrandedAppSetup, PrivoDex.BrandedApp.Shared.Framework.BrandedApp>
    {
        public MainApplication() { }

        /// <summary>
        /// JNI constructor used when Android hands an existing Java object to the managed runtime.
        /// </summary>
        internal MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            // Lets the MvvmCross base application run its own startup before any of the app's
            // services are started.
            base.OnCreate();

            // The config is read from the shared assembly's embedded resources, so it sits ahead
            // of every service initialised below.
            AppConfigManager.Initialize("app.config.json", typeof(PrivoDex.BrandedApp.Shared.Framework.BrandedApp).GetTypeInfo().Assembly);

            NLogManager.Init();
            PlatformServices.Init();
            CrossCurrentActivity.Current.Init(this);
            TrackEventManager.Start();
            // OnCreate runs on Android's main thread, so this records the UI thread's id.
            ThreadHelper.Initialize(Environment.CurrentManagedThreadId);

            InitFFImageLoading();
            // Takes the already initialised platform services, logger and event tracker, so it
            // must stay after their Init and Start calls.
            AirshipPushNotificationService.Start(this, PlatformServices.Current, NLogManager.Current, TrackEventManager.Current);
        }

        private static void InitFFImageLoading()
        {
            var imageService = FFImageLoading.ImageService.Instance;
            var configuration = new FFImageLoading.Config.Configuration();
            // Image downloads use the native Android handler, and gzip or deflate responses are
            // decompressed before FFImageLoading sees the bytes.
            configuration.HttpClient = new System.Net.Http.HttpClient(new AndroidClientHandler()
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
            });
            imageService.Initialize(configuration);
        }
    }

    // Activity declaration used for deeplinks
    [Activity(Name = "privodex.brandedapp.droid.DeepLinkActivity")]
    public class DeepLinkActivity : Activity
    {
        /// <summary>
        /// Intent extra key under which MainActivity receives the share link as a string.
        /// </summary>
        public const string DeepLinkIntentExtra = "tv.lordalix.privodex.intents.EXTRA_WEBAPP";

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            try
            {
                // A missing URI throws here, and the catch below swallows it, so the activity
                // simply finishes.
                var uri = Intent.Data;
                // verify if url is a lordalix share url
                var isLordalixShareUrl = ((uri.PathSegments?.Any() ?? false) && uri.PathSegments[0] == "share") || (uri.Fragment?.StartsWith("/share/") ?? false);

                if (isLordalixShareUrl)
                {
                    // go to main activity and pass this url to be processed; with the app not running
                    // there is no view presenter to wait for, and the main activity's first start
                    // hands the url on
                    var isAppRunning = Mvx.IoCProvider?.CanResolve(typeof(IMvxViewPresenter)) ?? false;
                    // With no presenter registered, a completed true task stands in for the wait,
                    // so MainActivity is started at once.
                    Task.Run(() => (isAppRunning ? ViewPresenterReadyAwaiterUtility.WaitWhenReady() : Task.FromResult(true)).ContinueWith(task =>
                    {
                        if (task.Result)
                        {
                            var nativeActivity = new Intent(this, typeof(MainActivity));
                            // ClearTop brings an existing MainActivity to the front and clears the
                            // activities above it, instead of stacking a second copy.
                            nativeActivity.AddFlags(ActivityFlags.ClearTop);
                            nativeActivity.PutExtra(DeepLinkIntentExtra, uri.ToString());
                            StartActivity(nativeActivity);
                        }
                    }));
                }
                else
                {
                    // open url in external browser
                    var intents = new System.Collections.Generic.List<Android.OS.IParcelable>();
                    var activityIntent = new Intent(Intent.ActionView, uri);
                    // Only activities that accept the default category are listed, which is what a
                    // plain link tap would resolve to.
                    IList<Android.Content.PM.ResolveInfo> infos = PackageManager.QueryIntentActivities(activityIntent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
                    bool _any = infos.Any();

                    if (_any)
                    {
                        foreach (Android.Content.PM.ResolveInfo resolveInfo in infos)
                        {
                            var package = resolveInfo.ActivityInfo.PackageName;
                            // This app's own package is skipped, so the link cannot loop back into
                            // this activity.
                            if (package != PackageName)
                            {
                                var webViewIntent = new Intent(Intent.ActionView, uri);
                                webViewIntent.SetComponent(new ComponentName(package, resolveInfo.ActivityInfo.Name));
                                webViewIntent.SetPackage(package);
                                intents.Add(webViewIntent);
                            }
                        }
                    }

                    // If no other app can open the link, nothing is shown.
                    if (!intents.Any())
                        return;

                    // Choose which app to open URI with
                    var chooserIntent = Intent.CreateChooser(intents[0] as Intent, LocalizationResources.AppChooserTitle);
                    // Example: with three external handlers, the first becomes the chooser's
                    // target and the other two are added as extra choices.
                    intents.RemoveAt(0);
                    chooserIntent.PutExtra(Intent.ExtraInitialIntents, intents.ToArray());
                    StartActivity(chooserIntent);
                }

            }
            catch
            {
                // parsing error of deeplink
            }
            finally
            {
                // Runs on success, skip and failure alike, so this activity never stays on screen.
                Finish();
            }
        }
    }
}
