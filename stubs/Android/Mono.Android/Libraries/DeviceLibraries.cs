// Stand-ins for device-side libraries with Android types: Plugin.CurrentActivity (tracks the current
// activity through the application's lifecycle callbacks), the Android-only part of
// Xamarin.Essentials (Platform, WebAuthenticatorCallbackActivity, colour conversions), the ZXing.Mobile
// camera scanner (codes are fed in with ZXingSurfaceView.Scan) and OtaliaStudios.TranscoderLib
// (Transcode copies the source file to the target and reports completion).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        event EventHandler<ActivityEventArgs> ActivityStateChanged;
        void Init(Application application);
    }

    public enum ActivityEvent { Created, Resumed, Paused, Destroyed, SaveInstanceState, Started, Stopped }

    public class ActivityEventArgs : EventArgs
    {
        internal ActivityEventArgs(Activity activity, ActivityEvent ev) { Event = ev; Activity = activity; }
        public ActivityEvent Event { get; }
        public Activity Activity { get; }
    }

    public static class CrossCurrentActivity
    {
        static readonly Lazy<ICurrentActivity> _current = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());
        public static ICurrentActivity Current => _current.Value;
    }

    sealed class CurrentActivityImplementation : ICurrentActivity
    {
        readonly Callbacks _callbacks;
        WeakReference<Activity> _activity = new WeakReference<Activity>(null);
        Application _application;

        public CurrentActivityImplementation() { _callbacks = new Callbacks(this); }

        public event EventHandler<ActivityEventArgs> ActivityStateChanged;

        public Activity Activity
        {
            get => _activity.TryGetTarget(out var a) ? a : null;
            set => _activity.SetTarget(value);
        }

        public Context AppContext => _application ?? (Context)Activity?.Application ?? Application.Context;

        public void Init(Application application)
        {
            if (_application == application) return;
            _application?.UnregisterActivityLifecycleCallbacks(_callbacks);
            _application = application;
            application.RegisterActivityLifecycleCallbacks(_callbacks);
        }

        void Raise(Activity activity, ActivityEvent ev, bool makeCurrent)
        {
            if (makeCurrent) Activity = activity;
            ActivityStateChanged?.Invoke(this, new ActivityEventArgs(activity, ev));
        }

        /// <summary>
        /// No OnActivitySaveInstanceState callback is handled, so ActivityEvent.SaveInstanceState
        /// is never raised here, though the library raises it.
        /// </summary>
        sealed class Callbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            readonly CurrentActivityImplementation _owner;
            public Callbacks(CurrentActivityImplementation owner) { _owner = owner; }
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => _owner.Raise(activity, ActivityEvent.Created, true);
            public void OnActivityStarted(Activity activity) => _owner.Raise(activity, ActivityEvent.Started, true);
            public void OnActivityResumed(Activity activity) => _owner.Raise(activity, ActivityEvent.Resumed, true);
            public void OnActivityPaused(Activity activity) => _owner.Raise(activity, ActivityEvent.Paused, true);
            public void OnActivityStopped(Activity activity) => _owner.Raise(activity, ActivityEvent.Stopped, false);
            public void OnActivityDestroyed(Activity activity)
            {
                if (_owner.Activity == activity) _owner.Activity = null;
                _owner.Raise(activity, ActivityEvent.Destroyed, false);
            }
        }
    }
}

namespace Xamarin.Essentials
{
    /// <summary>The Android-only entry points of Xamarin.Essentials.</summary>
    public static class Platform
    {
        static WeakReference<Activity> _activity = new WeakReference<Activity>(null);

        public static Context AppContext { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            AppContext ??= activity.Application ?? (Context)activity;
            _activity.SetTarget(activity);
        }

        /// <summary>
        /// This is empty here, whereas Xamarin.Essentials uses this call to complete pending
        /// permission requests, so in this stub none are ever answered.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    /// <summary>Receives the browser's redirect of a web sign-in; the stand-in finishes at once.</summary>
    [Register("xamarin/essentials/WebAuthenticatorCallbackActivity")]
    public abstract class WebAuthenticatorCallbackActivity : Activity
    {
        /// <summary>
        /// This only finishes, whereas the library's activity first hands the redirect URI to
        /// WebAuthenticator so that the sign-in completes.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Finish();
        }
    }

    public static class PlatformColorExtensions
    {
        public static global::Android.Graphics.Color ToPlatformColor(this System.Drawing.Color color) =>
            new global::Android.Graphics.Color(color.R, color.G, color.B, color.A);

        public static System.Drawing.Color ToSystemColor(this global::Android.Graphics.Color color) =>
            System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}

namespace ZXing.Mobile
{
    public class CameraResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

    public class MobileBarcodeScanningOptions
    {
        public static MobileBarcodeScanningOptions Default => new MobileBarcodeScanningOptions();
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
        public bool? TryHarder { get; set; }
        public int DelayBetweenContinuousScans { get; set; } = 1000;
        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }

    /// <summary>
    /// The camera preview: no camera runs. While scanning and analysing, a code passed to
    /// <see cref="Scan"/> is decoded and handed to the scan callback, as if the camera saw it.
    /// </summary>
    [Register("zxing/mobile/ZXingSurfaceView")]
    public class ZXingSurfaceView : View
    {
        static readonly List<WeakReference<ZXingSurfaceView>> _views = new List<WeakReference<ZXingSurfaceView>>();
        Action<Result> _callback;
        MobileBarcodeScanningOptions _options;

        /// <summary>The preview resolutions the stand-in camera offers to CameraResolutionSelector.</summary>
        public static List<CameraResolution> AvailableResolutions { get; } = new List<CameraResolution>
        {
            new CameraResolution { Width = 1920, Height = 1080 },
            new CameraResolution { Width = 1280, Height = 720 },
            new CameraResolution { Width = 800, Height = 480 },
            new CameraResolution { Width = 640, Height = 480 },
        };

        public ZXingSurfaceView(Context context, MobileBarcodeScanningOptions options) : base(context) { _options = options; Register(); }
        public ZXingSurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { Register(); }

        void Register()
        {
            lock (_views) _views.Add(new WeakReference<ZXingSurfaceView>(this));
        }

        public bool IsScanning { get; private set; }
        public bool IsAnalyzing { get; private set; }
        public CameraResolution SelectedResolution { get; private set; }

        public void StartScanning(Action<Result> scanResultCallback, MobileBarcodeScanningOptions options = null)
        {
            _callback = scanResultCallback;
            _options = options ?? _options ?? MobileBarcodeScanningOptions.Default;
            IsScanning = true;
            IsAnalyzing = true;
            SelectedResolution = _options.CameraResolutionSelector?.Invoke(new List<CameraResolution>(AvailableResolutions));
        }

        public void StopScanning()
        {
            IsScanning = false;
            IsAnalyzing = false;
        }

        public void PauseAnalysis() => IsAnalyzing = false;
        public void ResumeAnalysis() => IsAnalyzing = IsScanning;

        /// <summary>Shows a code to every scanner that is analysing; returns how many received it.</summary>
        public static int Scan(string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            var receivers = new List<ZXingSurfaceView>();
            lock (_views)
            {
                _views.RemoveAll(w => !w.TryGetTarget(out _));
                foreach (var w in _views)
                    if (w.TryGetTarget(out var v) && v.IsAnalyzing && v._callback != null) receivers.Add(v);
            }
            // Each Scan call is delivered at once, because DelayBetweenContinuousScans, which the
            // library waits out between reported codes, is not applied.
            foreach (var v in receivers)
            {
                var formats = v._options?.PossibleFormats;
                if (formats != null && formats.Count > 0 && !formats.Contains(format)) continue;
                v._callback(new Result(text, System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty), Array.Empty<ResultPoint>(), format));
            }
            return receivers.Count;
        }
    }
}

namespace OtaliaStudios.TranscoderLib
{
    public interface ITranscoderListener
    {
        void OnTranscodeCanceled();
        void OnTranscodeCompleted(int successCode);
        void OnTranscodeFailed(Java.Lang.Throwable exception);
        void OnTranscodeProgress(double progress);
    }

    public static class Transcoder
    {
        public const int SuccessTranscoded = 0, SuccessNotNeeded = 1;
        public static TranscoderOptions.Builder Into(string outPath) => new TranscoderOptions.Builder(outPath);
    }

    public class TranscoderOptions
    {
        public class Builder
        {
            readonly string _outPath;
            readonly List<string> _sources = new List<string>();
            ITranscoderListener _listener;

            internal Builder(string outPath) { _outPath = outPath; }
            public Builder AddDataSource(string inPath) { _sources.Add(inPath); return this; }
            /// <summary>
            /// Both strategy setters discard their argument, and the copy below never re-encodes,
            /// so resizers and bit rate have no effect.
            /// </summary>
            public Builder SetAudioTrackStrategy(Strategy.ITrackStrategy strategy) => this;
            public Builder SetVideoTrackStrategy(Strategy.ITrackStrategy strategy) => this;
            public Builder SetListener(ITranscoderListener listener) { _listener = listener; return this; }

            /// <summary>Copies the (first) source to the target on a worker thread, reporting progress, then completion or failure.</summary>
            public Task Transcode() => Task.Run(() =>
            {
                try
                {
                    if (_sources.Count == 0) throw new InvalidOperationException("Data source has not been set.");
                    _listener?.OnTranscodeProgress(0);
                    // Any further data sources are not appended, whereas the library joins them in
                    // order.
                    File.Copy(_sources[0], _outPath, true);
                    _listener?.OnTranscodeProgress(1);
                    _listener?.OnTranscodeCompleted(Transcoder.SuccessTranscoded);
                }
                catch (Exception ex)
                {
                    _listener?.OnTranscodeFailed(new Java.Lang.Throwable(ex.Message));
                }
            });
        }
    }
}

namespace OtaliaStudios.TranscoderLib.Strategy
{
    public interface ITrackStrategy { }

    public class DefaultAudioStrategy : ITrackStrategy
    {
        public class Builder
        {
            public DefaultAudioStrategy Build() => new DefaultAudioStrategy();
        }
    }

    public class DefaultVideoStrategy : ITrackStrategy
    {
        DefaultVideoStrategy(List<Size.IResizer> resizers, long bitRate) { Resizers = resizers; BitRateValue = bitRate; }
        public IReadOnlyList<Size.IResizer> Resizers { get; }
        public long BitRateValue { get; }

        public class Builder
        {
            readonly List<Size.IResizer> _resizers = new List<Size.IResizer>();
            long _bitRate = -1;
            public Builder AddResizer(Size.IResizer resizer) { _resizers.Add(resizer); return this; }
            public Builder BitRate(long bitRate) { _bitRate = bitRate; return this; }
            public DefaultVideoStrategy Build() => new DefaultVideoStrategy(new List<Size.IResizer>(_resizers), _bitRate);
        }
    }
}

namespace OtaliaStudios.TranscoderLib.Strategy.Size
{
    /// <summary>
    /// Unlike the library's resizer, this interface has no method that computes an output size, and
    /// the classes below only keep their argument.
    /// </summary>
    public interface IResizer { }

    public class AspectRatioResizer : IResizer
    {
        public AspectRatioResizer(float aspectRatio) { AspectRatio = aspectRatio; }
        public float AspectRatio { get; }
    }

    public class FractionResizer : IResizer
    {
        public FractionResizer(float fraction) { Fraction = fraction; }
        public float Fraction { get; }
    }

    public class AtMostResizer : IResizer
    {
        public AtMostResizer(int atMostSize) { AtMostSize = atMostSize; }
        public int AtMostSize { get; }
    }
}
