namespace UrbanAirship.Push {
	/// <summary>
	/// Notification listener interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/NotificationListener", "", "UrbanAirship.Push.INotificationListenerInvoker")]
	public interface INotificationListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a notification button is tapped without bringing the app to the foreground.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		/// <param name="p1">The action button's information.</param>
		[global::Android.Runtime.Register ("onNotificationBackgroundAction", "(Lcom/urbanairship/push/NotificationInfo;Lcom/urbanairship/push/NotificationActionButtonInfo;)V", "GetOnNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_Handler:UrbanAirship.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationBackgroundAction (global::UrbanAirship.Push.NotificationInfo p0, global::UrbanAirship.Push.NotificationActionButtonInfo p1);

		/// <summary>
		/// Called when a notification is dismissed by the user.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		[global::Android.Runtime.Register ("onNotificationDismissed", "(Lcom/urbanairship/push/NotificationInfo;)V", "GetOnNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_Handler:UrbanAirship.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationDismissed (global::UrbanAirship.Push.NotificationInfo p0);

		/// <summary>
		/// Called when a notification button is tapped in the foreground.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		/// <param name="p1">The action button's information.</param>
		/// <return>{@code true} if the callback has handled the notification, otherwise {@code false}.</return>
		[global::Android.Runtime.Register ("onNotificationForegroundAction", "(Lcom/urbanairship/push/NotificationInfo;Lcom/urbanairship/push/NotificationActionButtonInfo;)Z", "GetOnNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_Handler:UrbanAirship.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		bool OnNotificationForegroundAction (global::UrbanAirship.Push.NotificationInfo p0, global::UrbanAirship.Push.NotificationActionButtonInfo p1);

		/// <summary>
		/// Called when a status bar notification has been opened by the user.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		/// <return>{@code true} if the callback has handled the notification, otherwise {@code false}.</return>
		[global::Android.Runtime.Register ("onNotificationOpened", "(Lcom/urbanairship/push/NotificationInfo;)Z", "GetOnNotificationOpened_Lcom_urbanairship_push_NotificationInfo_Handler:UrbanAirship.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		bool OnNotificationOpened (global::UrbanAirship.Push.NotificationInfo p0);

		/// <summary>
		/// Called when a notification is posted.
		/// </summary>
		[global::Android.Runtime.Register ("onNotificationPosted", "(Lcom/urbanairship/push/NotificationInfo;)V", "GetOnNotificationPosted_Lcom_urbanairship_push_NotificationInfo_Handler:UrbanAirship.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationPosted (global::UrbanAirship.Push.NotificationInfo p0);
	}
}
