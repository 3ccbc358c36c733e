// Stand-in for android.app.Activity (Mono.Android binding). Lifecycle methods are virtual so the
// app's overrides compile; the phone stand-in drives them in Android's order through the public
// Perform* methods, and the base implementations report each step to the application's activity
// lifecycle callbacks. The content view sits in a window whose decor is a FrameLayout with the id
// android.R.id.content, so FindViewById finds what SetContentView put there.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[Register("android/app/Activity", DoNotGenerateAcw = true)]
	public class Activity : ContextWrapper
	{
		Window _window;
		FrameLayout _content;

		/// <summary>Raised when any activity calls Finish (the phone stand-in then closes it).</summary>
		public static event EventHandler FinishRequested;

		public Activity() : base((Context)null) { }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Application Application => Android.App.Application.Instance;
		public Intent Intent { get; set; } = new Intent();
		public string LocalClassName => GetType().Name;
		public virtual Java.Lang.ICharSequence TitleFormatted { get; set; }
		public string Title { get => TitleFormatted?.ToString(); set => TitleFormatted = value == null ? null : new Java.Lang.String(value); }
		public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public Result ResultCode { get; private set; } = Result.Canceled;
		public Intent ResultData { get; private set; }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed { get; private set; }
		public bool IsResumed { get; private set; }
		public bool IsStarted { get; private set; }

		public virtual Window Window
		{
			get
			{
				if (_window == null)
				{
					_window = new Window(this);
					_content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
					_window.DecorView = _content;
				}
				return _window;
			}
		}

		FrameLayout ContentParent
		{
			get
			{
				_ = Window;
				return _content;
			}
		}

		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		public IWindowManager WindowManager => WindowManagerImpl.Instance;

		public virtual void SetContentView(int layoutResID)
		{
			ContentParent.RemoveAllViews();
			LayoutInflater.From(this).Inflate(layoutResID, ContentParent, true);
		}

		public View FindViewById(int id) => Window.DecorView?.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

		public void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread) action(); else new Handler(Looper.MainLooper).Post(action);
		}

		public ISharedPreferences GetPreferences(FileCreationMode mode) => GetSharedPreferences(LocalClassName, mode);

		public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);

		public virtual void StartActivityForResult(Intent intent, int requestCode) => RequestStart(intent, requestCode);

		public virtual void Finish()
		{
			if (IsFinishing) return;
			IsFinishing = true;
			FinishRequested?.Invoke(this, EventArgs.Empty);
		}

		// Lifecycle, overridable as on Android. The base methods report to the lifecycle callbacks.
		protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		/// <summary>
		/// Android throws SuperNotCalledException when an override of OnCreate, OnStart, OnResume,
		/// OnPause, OnStop or OnDestroy skips the base call. This stub does not check, so such an
		/// override leaves IsStarted, IsResumed or IsDestroyed unchanged and the lifecycle
		/// callbacks uncalled.
		/// </summary>
		protected virtual void OnStart() { IsStarted = true; Application?.Dispatch(c => c.OnActivityStarted(this)); }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { IsResumed = true; Application?.Dispatch(c => c.OnActivityResumed(this)); }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { IsResumed = false; Application?.Dispatch(c => c.OnActivityPaused(this)); }
		protected virtual void OnStop() { IsStarted = false; Application?.Dispatch(c => c.OnActivityStopped(this)); }
		protected virtual void OnDestroy() { IsDestroyed = true; Application?.Dispatch(c => c.OnActivityDestroyed(this)); }
		protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual void OnBackPressed() => Finish();
		public virtual void OnAttachedToWindow() { }

		// Entry points for the phone stand-in (Android's ActivityThread does this on a phone).
		public void PerformCreate(Bundle savedInstanceState)
		{
			// Android runs OnRestoreInstanceState and OnPostCreate after OnStart; this stub calls
			// both before PerformStart, so code in them sees IsStarted false.
			OnCreate(savedInstanceState);
			if (savedInstanceState != null) OnRestoreInstanceState(savedInstanceState);
			OnPostCreate(savedInstanceState);
		}
		public void PerformStart() => OnStart();
		public void PerformRestart() { OnRestart(); OnStart(); }
		public void PerformResume() { OnResume(); OnPostResume(); }
		public void PerformPause() => OnPause();
		public void PerformStop() => OnStop();
		public void PerformDestroy() => OnDestroy();
		public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
		public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	}
}
