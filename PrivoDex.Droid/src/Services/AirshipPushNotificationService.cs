/*
 * Wraps the Airship SDK as the app's push notification service. Start builds the single instance,
 * and on a real device Init takes off Airship and hooks its push and channel events; on a
 * simulator the instance exists but every public method returns early without touching Airship. A
 * tapped notification becomes a JObject and the app is launched with it as an extra; for an app
 * already started it is also stored as a pending request, which the next OnResume raises as
 * NotificationOpened once the view presenter is ready. Channel created
 * and channel updated events both pass through CheckForChannelUpdates, which raises
 * ChannelIdUpdated only when the id actually changes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Events;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Droid.Utilities;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UrbanAirship;
using UrbanAirship.Channel;
using UrbanAirship.Push;
using UrbanAirship.Push.Notifications;
using Xamarin.Essentials;
using Uri = Android.Net.Uri;

namespace PrivoDex.Droid.Services
{
    public class AirshipPushNotificationService : IPushNotificationService
    {
        #region Static Properties

        /// <summary>
        /// Set by the constructor, so it is non-null after Start even on a simulator, where Airship
        /// never takes off.
        /// </summary>
        public static IPushNotificationService Current { get; private set; }

        #endregion


        public const string PushNotificationExtrasKey = "PushNotificationExtras";


        /// <summary>
        /// Guards Start. It is set before the instance is built, so later calls return even if the
        /// first construction throws.
        /// </summary>
        private static volatile bool _serviceStarted;


        private readonly ILogger _logger;
        private readonly ITrackEventManager _trackEventManager;

        private readonly bool _isSimulator;

        private Context _applicationContext;
        /// <summary>
        /// Extras of the last tapped notification, held until OnResume hands them on; null means
        /// nothing is waiting.
        /// </summary>
        private JObject _pendingNotificationOpenRequest;

        /// <summary>
        /// Compared by CheckForChannelUpdates against each reported id.
        /// </summary>
        private string _previousChannelId;


        private IAirshipConfig Config => AppConfigManager.Current.StaticConfig.Airship;
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;


        #region Public Methods

        public static void Start(Application application, IPlatformServices platformServices, ILogManager logManager, ITrackEventManager trackEventManager)
        {
            if (_serviceStarted)
                return;

            _serviceStarted = true;

            var service = new AirshipPushNotificationService(application, platformServices, logManager, trackEventManager);

            if (service._isSimulator)
                return;

            service.Init();
        }



        /// <summary>
        /// Meant to be called when the app's activity resumes. The extras are copied to a local
        /// before the field is cleared, so the delayed event still gets them. The event fires only
        /// if WaitWhenReady yields true, and it runs on a thread-pool thread because the
        /// continuation is scheduled from inside Task.Run.
        /// </summary>
        public void OnResume()
        {
            if (_pendingNotificationOpenRequest is null)
                return;

            var extras = _pendingNotificationOpenRequest;

            Task.Run(async () =>
            {
                await ViewPresenterReadyAwaiterUtility.WaitWhenReady().ContinueWith(task =>
                {
                    if (task.Result)
                        NotificationOpened?.Invoke(this, new PushNotificationServiceArgs(extras));
                });
            });

            _pendingNotificationOpenRequest = null;
        }

        #endregion


        #region IPushNotificationService

        public string ChannelId
        {
            get
            {
                // Shared() may only be used after takeoff, so on a simulator or before takeoff
                // this returns null.
                if (!UAirship.IsFlying)
                    return null;

                return UAirship.Shared().Channel.Id;
            }
        }


        public event EventHandler<PushNotificationServiceArgs> NotificationReceived;

        public event EventHandler<PushNotificationServiceArgs> NotificationOpened;

        public event EventHandler ChannelIdUpdated;


        public Task DisablePushNotifications()
        {
            if (_isSimulator)
                return Task.CompletedTask;

            UAirship.Shared().PushManager.UserNotificationsEnabled = false;
            UAirship.Shared().Channel.UpdateRegistration();

            _trackEventManager.TrackPushNotificationEvent("User mutted push notifications");

            return Task.CompletedTask;
        }


        public async Task EnablePushNotifications()
        {
            if (_isSimulator)
                return;

            var isAllowed = true;

            // The dialog is shown only once, since the flag is stored. After the first answer
            // isAllowed stays true, so later calls enable notifications without asking.
            if (!SharedPreferencesUtility.IsPushNotificationPermissionAsked)
            {
                // The title's {0} placeholder is replaced with the app name; the result is true
                // when the user picks the Allow button.
                isAllowed = await Mvx.IoCProvider.Resolve<IPlatformServices>().DialogProvider.DisplayAlert(
                    LocalizationResources.DialogAllowPushNotificationsTitle.Replace("{0}", AppInfo.Name),
                    LocalizationResources.DialogAllowPushNotificationsMessage,
                    LocalizationResources.DialogButtonAllow,
                    LocalizationResources.DialogButtonDontAllow);

                SharedPreferencesUtility.IsPushNotificationPermissionAsked = true;

                _trackEventManager.TrackPushNotificationEvent($"User granted push notifications permission: {isAllowed}");
            }

            if (!isAllowed)
                return;

            // Init turns on channel creation delay, so the channel is created only after this
            // call; notifications are then opted in and the registration updated.
            UAirship.Shared().Channel.EnableChannelCreation();
            UAirship.Shared().PushManager.UserNotificationsEnabled = true;
            UAirship.Shared().Channel.UpdateRegistration();

            _trackEventManager.TrackPushNotificationEvent("User enabled push notifications");
        }


        public Task<bool> CheckPushNotificationsEnabled()
        {
            if (_isSimulator)
                return Task.FromResult(false);

            return Task.FromResult(UAirship.Shared().PushManager.UserNotificationsEnabled);
        }


        public void ResetBadge()
        {
        }

        #endregion


        #region Private Methods

        private AirshipPushNotificationService(Application application, IPlatformServices platformServices, ILogManager logManager, ITrackEventManager trackEventManager)
        {
            _applicationContext = application.ApplicationContext;
            _logger = logManager.GetLog();
            _trackEventManager = trackEventManager;
            _isSimulator = platformServices.IsSimulator;

            Current = this;
        }


        private void Init()
        {
            var builder = new AirshipConfigOptions.Builder();
            builder.SetDevelopmentAppKey(Config.DevelopmentAppKey);
            builder.SetDevelopmentAppSecret(Config.DevelopmentAppSecret);
            builder.SetProductionAppKey(Config.ProductionAppKey);
            builder.SetProductionAppSecret(Config.ProductionAppSecret);
            builder.SetFcmSenderId(Config.GsmSender);
            builder.SetNotificationIcon(Resource.Drawable.notification_icon);
            // Delays channel creation until EnablePushNotifications calls EnableChannelCreation.
            builder.SetChannelCreationDelayEnabled(true);
            // Airship does not open the app on a tap; PushManager_NotificationOpened starts the
            // launch intent itself.
            builder.SetAutoLaunchApplication(false);
            builder.SetInProduction(true);

            var application = _applicationContext as Application;
            var options = builder.Build();

            UAirship.TakeOff(application, options, airship =>
            {
                airship.PushManager.NotificationOpened += PushManager_NotificationOpened;
                airship.PushManager.NotificationPosted += PushManager_NotificationPosted;
                airship.Channel.ChannelCreated += PushManager_ChannelCreated;
                airship.Channel.ChannelUpdated += PushManager_ChannelUpdated;

                // Seeds the last-known id, so a first channel event carrying the same id raises no
                // ChannelIdUpdated.
                _previousChannelId = ChannelId;
            });

            // The notification accent colour comes from remote config, so it is applied when that
            // config arrives.
            AppConfigManager.Current.RemoteConfigFetched += AppConfigManager_RemoteConfigFetched;
        }


        private void PushManager_ChannelCreated(object sender, ChannelCreatedEventArgs e)
        {
            CheckForChannelUpdates(e.P0);
        }


        private void PushManager_ChannelUpdated(object sender, ChannelUpdatedEventArgs e)
        {
            CheckForChannelUpdates(e.P0);
        }


        private void AppConfigManager_RemoteConfigFetched(object sender, EventArgs e)
        {
            // Unsubscribes first, so the colour is set only on the first fetch after Init. The
            // cast needs the notification provider to be an AirshipNotificationProvider.
            AppConfigManager.Current.RemoteConfigFetched -= AppConfigManager_RemoteConfigFetched;

            (UAirship.Shared().PushManager.NotificationProvider as AirshipNotificationProvider).DefaultAccentColor =
                (int)Colors.AppPrimaryColor.ToPlatformColor();
        }


        private void PushManager_NotificationPosted(object sender, NotificationPostedEventArgs e)
        {
            UrbanAirship.Logger.Debug("Notification received");

            var extras = GetPushNotificationMessageExtras(e.P0.Message);

            // Raised for every posted notification, whether or not the user taps it.
            NotificationReceived?.Invoke(this, new PushNotificationServiceArgs(extras));
        }


        private void PushManager_NotificationOpened(object sender, NotificationOpenedEventArgs e)
        {
            UrbanAirship.Logger.Debug("Notification opened");

            var extras = GetPushNotificationMessageExtras(e.P0.Message);

            // Stored rather than raised, because the app's screens may not exist yet; OnResume
            // raises it after the launched activity resumes. An app that has not started yet
            // takes it from the launch intent's extra, which MainActivity hands to its start.
            if (Mvx.IoCProvider?.TryResolve(out IMvxAppStart appStart) == true && appStart.IsStarted)
                _pendingNotificationOpenRequest = extras;

            // Brings the app to the front with its launcher intent, since automatic launch is
            // turned off in Init.
            var launchIntent = _applicationContext.PackageManager.GetLaunchIntentForPackage(_applicationContext.PackageName);
            launchIntent.PutExtra(PushNotificationExtrasKey, extras.ToString());
            _applicationContext.StartActivity(launchIntent);
        }


        /// <summary>
        /// Every bundle value becomes its ToString text, so the JObject holds only string
        /// properties; for example, key "id" holding the int 5 gives {"id":"5"}.
        /// </summary>
        private static JObject GetPushNotificationMessageExtras(PushMessage message)
        {
            var values = new Dictionary<string, string>();

            foreach (var key in message.PushBundle.KeySet())
                values[key] = message.PushBundle.Get(key).ToString();

            return JObject.Parse(JsonConvert.SerializeObject(values));
        }


        private void CheckForChannelUpdates(string registrationChannelId)
        {
            // For example, if the previous id is "a" and "b" arrives, "b" is stored and the event
            // is raised; a second "b" raises nothing.
            if (registrationChannelId == _previousChannelId)
                return;

            _previousChannelId = registrationChannelId;

            ChannelIdUpdated?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
