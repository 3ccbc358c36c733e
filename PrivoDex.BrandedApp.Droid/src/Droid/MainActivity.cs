/*
 * Hosts the app's one Android activity: it shows a splash fragment, keeps the requested screen
 * orientation in step with a shared orientation model, and runs a background start routine on
 * create and on every resume. That routine initialises the MvvmCross setup, then either resumes an
 * app that has already started or starts it, passing on a deep-link URI from the intent extras and
 * any push-notification JSON. The creation bundle and the latest intent are kept in fields because
 * the background routine reads them later. The orientation handler is subscribed in OnCreate and
 * removed in OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.Services;
using PrivoDex.Droid.Utilities;
using PrivoDex.Droid.Views;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;

namespace PrivoDex.BrandedApp.Droid
{
    [MvxActivityPresentation]
    public class MainActivity : MvxActivity
    {
        /// <summary>
        /// Set in OnResume and cleared in OnPause; the background start routine checks it after
        /// setup, so it neither starts nor resumes the app while the activity is out of the
        /// foreground.
        /// </summary>
        private bool _isResumed = false;
        private Bundle _bundle;
        /// <summary>
        /// OnCreate stores the launching intent and OnNewIntent replaces it, so the deep link read
        /// on the next resume comes from the latest intent.
        /// </summary>
        private Intent _intent;
        public MainActivity()
        {
			StartActivityForResultHelper.Current.EventSourceActivity = this;
        }

        /// <summary>
        /// The Android runtime uses this constructor to wrap an existing Java object; unlike the
        /// public one, it does not register the instance with StartActivityForResultHelper.
        /// </summary>
        protected MainActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The getter always returns a fresh MvxNullViewModel and never the value the setter stored
        /// in the base class.
        /// </summary>
        public new MvxNullViewModel ViewModel
        {
            get { return new MvxNullViewModel(); }
            set { base.ViewModel = value; }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials needs the results to complete its own permission requests; the
            // base call then handles them as usual.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // The first fragment whose UserVisibleHint is true is treated as the top one; if there
            // is none, the default back behaviour runs.
            var topFragment = SupportFragmentManager.Fragments.FirstOrDefault(f => f.UserVisibleHint == true);
            if (topFragment == null)
            {
                base.OnBackPressed();
                return;
            }

            var isHandled = false;
            // Only back-press handlers (navigation fragments, the tab page) can consume the back
            // press; if it returns false, the default back behaviour still runs.
            if (topFragment is IOnBackPressHandlerFragment navigationFragment)
            {
                isHandled = navigationFragment.OnBackPressed();
            }
            if (isHandled)
            {
                return;
            }
            base.OnBackPressed();
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Saved before anything else because RunAppStartAsync reads these fields later on a
            // background thread.
            _bundle = bundle;
            _intent = Intent;

            base.OnCreate(bundle);
            Platform.Init(this, bundle);
            // The handler is subscribed and the current value is applied at once, so the
            // orientation is right before any change event arrives.
            InterfaceOrientationModel.Instance.PropertyChanged += Instance_PropertyChanged;
            UpdateInterfaceOrientation();
            SetContentView(Resource.Layout.layout_splashscreen);
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.fragment_detail_top, new SplashScreenPage());
            transaction.Commit();
            // _isResumed is still false here, so this run stops after setup initialisation, and
            // the start itself comes from the call in OnResume.
            RunAppStartAsync();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _isResumed = true;
            RunAppStartAsync();
        }

        protected override void OnPause()
        {
            _isResumed = false;
            base.OnPause();
        }

        protected override void OnNewIntent(Intent intent)
        {
            _intent = intent;
            base.OnNewIntent(intent);
        }

        protected override void OnDestroy()
        {
            InterfaceOrientationModel.Instance.PropertyChanged -= Instance_PropertyChanged;
            base.OnDestroy();
        }

        #region Private methods

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateInterfaceOrientation();
        }

        private void UpdateInterfaceOrientation()
        {
            // All allows any rotation, Landscape allows both landscape directions, and any other
            // value falls through to portrait.
            switch (InterfaceOrientationModel.Instance.InterfaceOrientation)
            {
                case InterfaceOrientation.All:
                    RequestedOrientation = ScreenOrientation.Sensor;
                    break;
                case InterfaceOrientation.Landscape:
                    RequestedOrientation = ScreenOrientation.SensorLandscape;
                    break;
                default:
                    RequestedOrientation = ScreenOrientation.SensorPortrait;
                    break;
            }
        }

        private void RunAppStartAsync()
        {
            // Read when the run is asked for: the run from OnCreate must not start the app too when
            // OnResume has come by the time the setup is ready, or the app starts twice.
            var isResumed = _isResumed;
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                // Runs on every create and resume; setup is initialised here so the main thread is
                // not blocked.
                var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext);
                setup.EnsureInitialized();

                if (!isResumed || !_isResumed)
                {
                    return;
                }

                if (!Mvx.IoCProvider.TryResolve(out IMvxAppStart startup))
                {
                    return;
                }

                var deepLink = _intent.Extras?.GetString("tv.lordalix.privodex.intents.EXTRA_WEBAPP");
                // Handled once: later resumes with the same intent must not open the link again.
                _intent.RemoveExtra("tv.lordalix.privodex.intents.EXTRA_WEBAPP");
                // A missing extra or a relative URL leaves deepLinkUri null, so hasDeepLink
                // becomes false and the deep-link controller is given null.
                Uri.TryCreate(deepLink, UriKind.Absolute, out var deepLinkUri);

                if (startup.IsStarted)
                {
                    var hasDeepLink = deepLinkUri != null;
                    Mvx.IoCProvider.Resolve<IAppController>().OnResume(hasDeepLink);
                    var airShipMessageService = Mvx.IoCProvider.Resolve<IPushNotificationService>() as AirshipPushNotificationService;
                    airShipMessageService.OnResume();
                    Mvx.IoCProvider.Resolve<IDeepLinkController>().Handle(deepLinkUri);
                    return;
                }

                // First start only: the saved creation bundle is passed on, and a missing or empty
                // push payload gives null extras for OnStart.
                await startup.StartAsync(_bundle);
                var pushPayload = Intent.GetStringExtra("PushNotificationExtras");
                var extras = string.IsNullOrEmpty(pushPayload) ? null : JObject.Parse(pushPayload);
                Mvx.IoCProvider.Resolve<IAppController>().OnStart(extras);
                // If the config has already been fetched, the status bar is updated and the
                // install referrer registered at once; otherwise the event handler does both.
                if (AppConfigManager.Current.IsRemoteConfigFetched)
                {
                    UpdateStatusBarTheme();
                    RegisterInstallReferrer();
                }
                else
                {
                    AppConfigManager.Current.RemoteConfigFetched += AppConfigManager_RemoteConfigFetched;
                }
                Mvx.IoCProvider.Resolve<IDeepLinkController>().Handle(deepLinkUri);
            });
        }

        private void AppConfigManager_RemoteConfigFetched(object sender, EventArgs e)
        {
            // Unsubscribes first, so each subscription makes the handler run only once.
            AppConfigManager.Current.RemoteConfigFetched -= AppConfigManager_RemoteConfigFetched;
            UpdateStatusBarTheme();
            RegisterInstallReferrer();
        }

        private void UpdateStatusBarTheme()
        {
            // RunAppStartAsync calls this from a background thread, and Android window changes
            // must be made on the UI thread.
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                Window.SetDefaultStatusBarColor();
            });
        }

        private void RegisterInstallReferrer()
        {
            var logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
            var trackerId = AppConfigManager.Current.RemoteConfig.GoogleAnalyticsTrackerId;
            // The preference flag stays unset here, so a later config that carries a tracker ID
            // can still register.
            if (string.IsNullOrEmpty(trackerId))
            {
                logger.Debug("Google Analytics tracker Id is not available. Skipping Install Referrer registration.");
                return;
            }
            if (SharedPreferencesUtility.IsInstallReferrerRegistered)
            {
                logger.Debug("Install Referrer is already registered.");
                return;
            }
            // The flag is set before the hit is sent, so a send that fails or is interrupted is
            // not tried again.
            SharedPreferencesUtility.IsInstallReferrerRegistered = true;

            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                var refererDetails = await InstallReferrerHelper.GetDetails(this);
                logger.Debug("Install Referrer details: " + refererDetails.InstallReferrer);
                // Campaign parameters are parsed from the referrer string into a screen-view hit,
                // which is sent under the screen name Campaign.
                var paramMap = (new ScreenViewBuilder())
                    .SetCampaignParamsFromUrl(refererDetails.InstallReferrer)
                    .Build();
                var tracker = GoogleAnalytics.GetInstance(this).NewTracker(trackerId);
                tracker.SetScreenName("Campaign");
                tracker.Send(paramMap);
                logger.Debug("Install Referrer registration completed.");
            });
        }

        #endregion
    }
}
