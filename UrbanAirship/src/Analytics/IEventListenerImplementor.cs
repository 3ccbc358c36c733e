/*
 * Java-backed listener that turns each onEventAdded callback into a call of the managed Handler
 * delegate. It passes the sender given at construction and wraps the two values in an
 * EventEventArgs. AnalyticsClass.Event attaches and detaches through Handler and uses __IsEmpty to
 * tell when no handler is left.
 */
using System;
using Android.Runtime;

namespace UrbanAirship.Analytics {
	public partial class AnalyticsClass {
		[global::Android.Runtime.Register ("mono/com/urbanairship/analytics/Analytics_EventListenerImplementor")]
		internal sealed class IEventListenerImplementor : global::Java.Lang.Object, global::UrbanAirship.Analytics.AnalyticsClass.IEventListener {
			object sender;

			public EventHandler<global::UrbanAirship.Analytics.AnalyticsClass.EventEventArgs>? Handler;

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "IDE0060:Remove unused parameter", Justification = "Required to satisfy the 'DynamicDependencyAttribute' contract.")]
			public IEventListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/analytics/Analytics_EventListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// The Java peer already exists when the body runs; FinishCreateInstance completes
				// its no-argument construction against this managed object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

			public void OnEventAdded (global::UrbanAirship.Analytics.Event p0, string p1)
			{
				// Copying Handler first means a handler removed by another thread after the null
				// check is still a non-null delegate when invoked.
				var __h = Handler;
				if (__h != null)
					__h (sender, new global::UrbanAirship.Analytics.AnalyticsClass.EventEventArgs (p0, p1));
			}

			internal static bool __IsEmpty (global::UrbanAirship.Analytics.AnalyticsClass.IEventListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
