/*
 * Bridges the notification listener's five Java callbacks to C# event handlers. Construction
 * creates a Java object of the registered class, and each callback then raises the matching public
 * handler field with the stored sender and a new event args object. Two callbacks return a bool
 * that tells the caller whether the notification was handled.
 */
using System;
using Android.Runtime;

namespace UrbanAirship.Push {
	[global::Android.Runtime.RegisterAttribute ("mono/com/urbanairship/push/NotificationListenerImplementor")]
	internal sealed class INotificationListenerImplementor : global::Java.Lang.Object, global::UrbanAirship.Push.INotificationListener {
		/// <summary>
		/// Passed as the event source to every handler; set once in the constructor.
		/// </summary>
		object sender;

		/// <summary>
		/// Creates the Java instance through its no-argument constructor, and TransferLocalRef
		/// makes this object own the local reference that comes back.
		/// </summary>
		public INotificationListenerImplementor (object sender) : base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/push/NotificationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Finishes building the Java instance through this object's handle, which exists only
			// after the base constructor has run.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<global::UrbanAirship.Push.NotificationBackgroundActionEventArgs>? OnNotificationBackgroundActionHandler;

		public void OnNotificationBackgroundAction (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1)
		{
			// Copying the handler to a local first means that a handler removed between the null
			// check and the call cannot turn into a call on null.
			var __h = OnNotificationBackgroundActionHandler;
			if (__h != null)
				__h (sender, new global::UrbanAirship.Push.NotificationBackgroundActionEventArgs (p0, p1));
		}

		public EventHandler<global::UrbanAirship.Push.NotificationDismissedEventArgs>? OnNotificationDismissedHandler;

		public void OnNotificationDismissed (global::UrbanAirship.Push.NotificationInfo? p0)
		{
			var __h = OnNotificationDismissedHandler;
			if (__h != null)
				__h (sender, new global::UrbanAirship.Push.NotificationDismissedEventArgs (p0));
		}

		public EventHandler<global::UrbanAirship.Push.NotificationForegroundActionEventArgs>? OnNotificationForegroundActionHandler;

		public bool OnNotificationForegroundAction (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1)
		{
			var __h = OnNotificationForegroundActionHandler;
			if (__h == null)
				return false;
			// Handled starts as true, so a handler that leaves it unchanged makes this return
			// true; with no handler attached the method returns false.
			var __e = new global::UrbanAirship.Push.NotificationForegroundActionEventArgs (true, p0, p1);
			__h (sender, __e);
			return __e.Handled;
		}

		public EventHandler<global::UrbanAirship.Push.NotificationOpenedEventArgs>? OnNotificationOpenedHandler;

		public bool OnNotificationOpened (global::UrbanAirship.Push.NotificationInfo? p0)
		{
			var __h = OnNotificationOpenedHandler;
			if (__h == null)
				return false;
			var __e = new global::UrbanAirship.Push.NotificationOpenedEventArgs (true, p0);
			__h (sender, __e);
			return __e.Handled;
		}

		public EventHandler<global::UrbanAirship.Push.NotificationPostedEventArgs>? OnNotificationPostedHandler;

		public void OnNotificationPosted (global::UrbanAirship.Push.NotificationInfo? p0)
		{
			var __h = OnNotificationPostedHandler;
			if (__h != null)
				__h (sender, new global::UrbanAirship.Push.NotificationPostedEventArgs (p0));
		}

		/// <summary>
		/// Returns true only when all five handler fields are null, meaning nothing is subscribed
		/// to this listener.
		/// </summary>
		internal static bool __IsEmpty (global::UrbanAirship.Push.INotificationListenerImplementor value)
		{
			if (value.OnNotificationBackgroundActionHandler != null)
				return false;
			if (value.OnNotificationDismissedHandler != null)
				return false;
			if (value.OnNotificationForegroundActionHandler != null)
				return false;
			if (value.OnNotificationOpenedHandler != null)
				return false;
			if (value.OnNotificationPostedHandler != null)
				return false;
			return true;
		}
	}
}
