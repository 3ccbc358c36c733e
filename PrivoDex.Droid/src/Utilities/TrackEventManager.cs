/*
 * Sends the app's analytics events and handled exceptions to App Center. Start creates the shared
 * instance once and starts App Center only when an app secret is configured.
 */
using System;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Droid.Utilities
{
    public class TrackEventManager : TrackEventManagerBase
    {
        #region Static Properties
        public static ITrackEventManager Current { get; private set; }
        #endregion


        #region Public Methods

        public static void Start()
        {
            if (Current != null)
                return;

            // Current is set before the secret check, so callers get an instance even when App
            // Center is not started.
            Current = new TrackEventManager();

            var appSecret = AppConfigManager.Current.StaticConfig.AppCenter.AppSecret;

            if (string.IsNullOrEmpty(appSecret))
                return;

            AppCenter.Start(appSecret, typeof(Analytics), typeof(Crashes));
        }
        #endregion


        #region Base Method Overrides
        public override void TrackEvent(string eventName)
        {
            Analytics.TrackEvent(eventName);
        }
        public override void TrackHandledExceptionEvent(Exception exception)
        {
            Crashes.TrackError(exception);
        }
        #endregion
    }
}
