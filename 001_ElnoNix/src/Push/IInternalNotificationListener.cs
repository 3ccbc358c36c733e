namespace ElnoNix.Push {
	/// <summary>
	/// Internal interface for listening to notification events.
	/// </summary>
	[global::Android.Runtime.Register ("com/elnonix/push/InternalNotificationListener", "", "ElnoNix.Push.IInternalNotificationListenerInvoker")]
	public interface IInternalNotificationListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a notification response is returned from a notification action button
		/// or a notification click.
		/// </summary>
		[global::Android.Runtime.Register ("onNotificationResponse", "(Lcom/elnonix/push/NotificationInfo;Lcom/elnonix/push/NotificationActionButtonInfo;)V", "GetOnNotificationResponse_Lcom_elnonix_push_NotificationInfo_Lcom_elnonix_push_NotificationActionButtonInfo_Handler:ElnoNix.Push.IInternalNotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationResponse (global::ElnoNix.Push.NotificationInfo p0, global::ElnoNix.Push.NotificationActionButtonInfo p1);
	}
}
