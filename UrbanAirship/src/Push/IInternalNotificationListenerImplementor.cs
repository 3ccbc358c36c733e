/*
 * Bridges a Java listener callback to a .NET event: the constructor creates the Java peer object,
 * and each Java call to OnNotificationResponse raises Handler with the stored sender and both
 * arguments wrapped in InternalNotificationEventArgs.
 */
using System;
using Android.Runtime;

namespace UrbanAirship.Push {
	[global::Android.Runtime.RegisterAttribute ("mono/com/urbanairship/push/InternalNotificationListenerImplementor")]
	internal sealed class IInternalNotificationListenerImplementor : global::Java.Lang.Object, global::UrbanAirship.Push.IInternalNotificationListener {
		object sender;

		public IInternalNotificationListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/push/InternalNotificationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Completes the Java-side construction begun in the base initializer by running the
			// no-argument constructor "()V" on the new handle.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<global::UrbanAirship.Push.InternalNotificationEventArgs>? Handler;

		public void OnNotificationResponse (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1)
		{
			// Copying Handler to a local first means an unsubscribe between the null check and the
			// call cannot cause a null invocation.
			var __h = Handler;
			if (__h != null)
				__h (sender, new global::UrbanAirship.Push.InternalNotificationEventArgs (p0, p1));
		}

		internal static bool __IsEmpty (global::UrbanAirship.Push.IInternalNotificationListenerImplementor value)
		{
			if (value.Handler != null)
				return false;
			return true;
		}
	}
}
