// Stand-in for the Play-side libraries the app binds: Google Analytics (hits are recorded, not sent),
// the Play install-referrer client (answers with a settable referrer string) and the
// SubsamplingScaleImageView image viewer (keeps its image).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Gms.Analytics
{
    [Register("com/google/android/gms/analytics/GoogleAnalytics")]
    public sealed class GoogleAnalytics : Java.Lang.Object
    {
        static readonly GoogleAnalytics _instance = new GoogleAnalytics();
        public static GoogleAnalytics GetInstance(Context context) => _instance;
        public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
    }

    [Register("com/google/android/gms/analytics/Tracker")]
    public class Tracker : Java.Lang.Object
    {
        internal Tracker(string trackingId) { TrackingId = trackingId; }
        /// <summary>Every hit sent by any tracker, in order.</summary>
        public static List<IDictionary<string, string>> SentHits { get; } = new List<IDictionary<string, string>>();
        public string TrackingId { get; }
        public string ScreenName { get; private set; }
        public void SetScreenName(string screenName) => ScreenName = screenName;
        /// <summary>
        /// Hits are only copied into SentHits, never sent to Google Analytics, and the tracking id
        /// and current screen name overwrite any &amp;tid and &amp;cd the hit carried; &amp;cd is
        /// null when no screen name was set.
        /// </summary>
        public void Send(IDictionary<string, string> hit)
        {
            var copy = new Dictionary<string, string>(hit ?? new Dictionary<string, string>()) { ["&tid"] = TrackingId, ["&cd"] = ScreenName };
            lock (SentHits) SentHits.Add(copy);
        }
    }
}

namespace Android.Gms.Analytics.HitBuilders
{
    [Register("com/google/android/gms/analytics/HitBuilders$ScreenViewBuilder")]
    public class ScreenViewBuilder : Java.Lang.Object
    {
        readonly Dictionary<string, string> _map = new Dictionary<string, string> { ["&t"] = "screenview" };

        /// <summary>Reads utm_* parameters of a url or referrer query into campaign fields.</summary>
        public ScreenViewBuilder SetCampaignParamsFromUrl(string utmParams)
        {
            var query = utmParams ?? string.Empty;
            var q = query.IndexOf('?');
            if (q >= 0) query = query.Substring(q + 1);
            foreach (var part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = part.Split('=', 2);
                var value = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
                switch (kv[0])
                {
                    case "utm_source": _map["&cs"] = value; break;
                    case "utm_medium": _map["&cm"] = value; break;
                    case "utm_campaign": _map["&cn"] = value; break;
                    case "utm_term": _map["&ck"] = value; break;
                    case "utm_content": _map["&cc"] = value; break;
                }
            }
            return this;
        }

        public IDictionary<string, string> Build() => new Dictionary<string, string>(_map);
    }
}

namespace Com.Android.Installreferrer.Api
{
    [Register("com/android/installreferrer/api/InstallReferrerStateListener", DoNotGenerateAcw = true)]
    public interface IInstallReferrerStateListener
    {
        void OnInstallReferrerSetupFinished(int responseCode);
        void OnInstallReferrerServiceDisconnected();
    }

    [Register("com/android/installreferrer/api/ReferrerDetails")]
    public class ReferrerDetails : Java.Lang.Object
    {
        internal ReferrerDetails(string referrer) { InstallReferrer = referrer; }
        public string InstallReferrer { get; }
    }

    /// <summary>Connects at once (on the UI thread) and reports <see cref="Referrer"/>, or <see cref="Response"/> when that is not Ok.</summary>
    [Register("com/android/installreferrer/api/InstallReferrerClient")]
    public class InstallReferrerClient : Java.Lang.Object
    {
        public static string Referrer { get; set; } = "utm_source=google-play&utm_medium=organic";
        public static int Response { get; set; } = InstallReferrerResponse.Ok;

        InstallReferrerClient() { }
        public static Builder NewBuilder(Context context) => new Builder();
        public bool IsReady { get; private set; }
        public ReferrerDetails InstallReferrer => IsReady ? new ReferrerDetails(Referrer) : throw new Java.Lang.IllegalStateException("Service not connected. Please start a connection before using the service.");

        /// <summary>
        /// No Play Store service is bound: readiness follows the static Response at once, and the
        /// listener gets that code later on the main looper.
        /// </summary>
        public void StartConnection(IInstallReferrerStateListener listener)
        {
            var response = Response;
            IsReady = response == InstallReferrerResponse.Ok;
            new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(() => listener.OnInstallReferrerSetupFinished(response));
        }

        public void EndConnection() => IsReady = false;

        public class Builder : Java.Lang.Object
        {
            public InstallReferrerClient Build() => new InstallReferrerClient();
        }

        public static class InstallReferrerResponse
        {
            public const int ServiceDisconnected = -1, Ok = 0, ServiceUnavailable = 1, FeatureNotSupported = 2, DeveloperError = 3;
        }
    }
}

namespace Com.Davemorrissey.Labs.Subscaleview
{
    [Register("com/davemorrissey/labs/subscaleview/ImageSource")]
    public sealed class ImageSource : Java.Lang.Object
    {
        ImageSource() { }
        public Bitmap Bitmap { get; private set; }
        public int Resource { get; private set; }
        public static ImageSource InvokeBitmap(Bitmap bitmap) => new ImageSource { Bitmap = bitmap };
    }

    [Register("com/davemorrissey/labs/subscaleview/SubsamplingScaleImageView")]
    public class SubsamplingScaleImageView : View
    {
        public SubsamplingScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageSource Image { get; private set; }
        /// <summary>
        /// Ready as soon as an image is set, whereas the library's view becomes ready only after
        /// decoding the image.
        /// </summary>
        public bool IsReady => Image != null;
        public void SetImage(ImageSource imageSource) => Image = imageSource;
    }
}
