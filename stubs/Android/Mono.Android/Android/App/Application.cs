// Stand-in for android.app.Application (Mono.Android binding): the one application object of the
// stand-in phone; it hands activity lifecycle events to the registered callbacks.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace Android.App
{
	[Register("android/app/Application", DoNotGenerateAcw = true)]
	public class Application : ContextWrapper
	{
		readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

		internal static Application Instance { get; private set; }

		public Application() : base((Context)null) { Instance = this; }
		protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Instance = this; }

		/// <summary>The application context (Xamarin's static Application.Context).</summary>
		public static Context Context => Instance;

		public override Context ApplicationContext => this;

		public virtual void OnCreate() { }

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
		{
			lock (_callbacks) _callbacks.Add(callback);
		}

		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
		{
			lock (_callbacks) _callbacks.Remove(callback);
		}

		internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
		{
			IActivityLifecycleCallbacks[] callbacks;
			lock (_callbacks) callbacks = _callbacks.ToArray();
			foreach (var c in callbacks)
				call(c);
		}

		/// <summary>
		/// Android's interface also declares OnActivitySaveInstanceState; this stub has only the
		/// six methods below.
		/// </summary>
		[Register("android/app/Application$ActivityLifecycleCallbacks", "", "Android.App.Application/IActivityLifecycleCallbacksInvoker")]
		public interface IActivityLifecycleCallbacks : IJavaObject, IJavaPeerable
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityStarted(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityStopped(Activity activity);
			void OnActivityDestroyed(Activity activity);
		}
	}
}
