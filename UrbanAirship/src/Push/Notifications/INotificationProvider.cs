namespace UrbanAirship.Push.Notifications {
	/// <summary>
	/// The NotificationProvider interface allows implementations to provide their own notification creation.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/NotificationProvider", "", "UrbanAirship.Push.Notifications.INotificationProviderInvoker")]
	public interface INotificationProvider : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Creates the notification for the given arguments.
		/// </summary>
		/// <param name="p0">A Context</param>
		/// <param name="p1">The notification arguments for the Notification.</param>
		/// <return>An instance of the NotificationResult.</return>
		[global::Android.Runtime.Register ("onCreateNotification", "(Landroid/content/Context;Lcom/urbanairship/push/notifications/NotificationArguments;)Lcom/urbanairship/push/notifications/NotificationResult;", "GetOnCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_Handler:UrbanAirship.Push.Notifications.INotificationProviderInvoker, AirshipBindings.Android.Core")]
		global::UrbanAirship.Push.Notifications.NotificationResult OnCreateNotification (global::Android.Content.Context p0, global::UrbanAirship.Push.Notifications.NotificationArguments p1);

		/// <summary>
		/// Creates the notification arguments for the given PushMessage.
		/// </summary>
		[global::Android.Runtime.Register ("onCreateNotificationArguments", "(Landroid/content/Context;Lcom/urbanairship/push/PushMessage;)Lcom/urbanairship/push/notifications/NotificationArguments;", "GetOnCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_Handler:UrbanAirship.Push.Notifications.INotificationProviderInvoker, AirshipBindings.Android.Core")]
		global::UrbanAirship.Push.Notifications.NotificationArguments OnCreateNotificationArguments (global::Android.Content.Context p0, global::UrbanAirship.Push.PushMessage p1);

		/// <summary>
		/// Called when the notification is created.
		/// </summary>
		[global::Android.Runtime.Register ("onNotificationCreated", "(Landroid/content/Context;Landroid/app/Notification;Lcom/urbanairship/push/notifications/NotificationArguments;)V", "GetOnNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_Handler:UrbanAirship.Push.Notifications.INotificationProviderInvoker, AirshipBindings.Android.Core")]
		void OnNotificationCreated (global::Android.Content.Context p0, global::Android.App.Notification p1, global::UrbanAirship.Push.Notifications.NotificationArguments p2);
	}
}
