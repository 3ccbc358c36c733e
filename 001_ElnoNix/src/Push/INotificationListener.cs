namespace ElnoNix.Push {
	/// <summary>
	/// Notification listener interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/elnonix/push/NotificationListener", "", "ElnoNix.Push.INotificationListenerInvoker")]
	public interface INotificationListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a notification button is tapped without bringing the app to the foreground.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		/// <param name="p1">The action button's information.</param>
		[global::Android.Runtime.Register ("onNotificationBackgroundAction", "(Lcom/elnonix/push/NotificationInfo;Lcom/elnonix/push/NotificationActionButtonInfo;)V", "GetOnNotificationBackgroundAction_Lcom_elnonix_push_NotificationInfo_Lcom_elnonix_push_NotificationActionButtonInfo_Handler:ElnoNix.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationBackgroundAction (global::ElnoNix.Push.NotificationInfo p0, global::ElnoNix.Push.NotificationActionButtonInfo p1);

		/// <summary>
		/// Called when a notification is dismissed by the user.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		[global::Android.Runtime.Register ("onNotificationDismissed", "(Lcom/elnonix/push/NotificationInfo;)V", "GetOnNotificationDismissed_Lcom_elnonix_push_NotificationInfo_Handler:ElnoNix.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationDismissed (global::ElnoNix.Push.NotificationInfo p0);

		/// <summary>
		/// Called when a notification button is tapped in the foreground.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		/// <param name="p1">The action button's information.</param>
		/// <return>{@code true} if the callback has handled the notification, otherwise {@code false}.</return>
		[global::Android.Runtime.Register ("onNotificationForegroundAction", "(Lcom/elnonix/push/NotificationInfo;Lcom/elnonix/push/NotificationActionButtonInfo;)Z", "GetOnNotificationForegroundAction_Lcom_elnonix_push_NotificationInfo_Lcom_elnonix_push_NotificationActionButtonInfo_Handler:ElnoNix.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		bool OnNotificationForegroundAction (global::ElnoNix.Push.NotificationInfo p0, global::ElnoNix.Push.NotificationActionButtonInfo p1);

		/// <summary>
		/// Called when a status bar notification has been opened by the user.
		/// </summary>
		/// <param name="p0">The notification's information.</param>
		/// <return>{@code true} if the callback has handled the notification, otherwise {@code false}.</return>
		[global::Android.Runtime.Register ("onNotificationOpened", "(Lcom/elnonix/push/NotificationInfo;)Z", "GetOnNotificationOpened_Lcom_elnonix_push_NotificationInfo_Handler:ElnoNix.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		bool OnNotificationOpened (global::ElnoNix.Push.NotificationInfo p0);

		/// <summary>
		/// Called when a notification is posted.
		/// </summary>
		[global::Android.Runtime.Register ("onNotificationPosted", "(Lcom/elnonix/push/NotificationInfo;)V", "GetOnNotificationPosted_Lcom_elnonix_push_NotificationInfo_Handler:ElnoNix.Push.INotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationPosted (global::ElnoNix.Push.NotificationInfo p0);
	}
}
