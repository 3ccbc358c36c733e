namespace UrbanAirship.Push {
	/// <summary>
	/// Internal interface for listening to notification events.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/InternalNotificationListener", "", "UrbanAirship.Push.IInternalNotificationListenerInvoker")]
	public interface IInternalNotificationListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a notification response is returned from a notification action button
		/// or a notification click.
		/// </summary>
		[global::Android.Runtime.Register ("onNotificationResponse", "(Lcom/urbanairship/push/NotificationInfo;Lcom/urbanairship/push/NotificationActionButtonInfo;)V", "GetOnNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_Handler:UrbanAirship.Push.IInternalNotificationListenerInvoker, AirshipBindings.Android.Core")]
		void OnNotificationResponse (global::UrbanAirship.Push.NotificationInfo p0, global::UrbanAirship.Push.NotificationActionButtonInfo p1);
	}
}
