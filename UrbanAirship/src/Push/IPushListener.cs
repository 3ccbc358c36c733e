namespace UrbanAirship.Push {
	/// <summary>
	/// Public interface for push delegates.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/PushListener", "", "UrbanAirship.Push.IPushListenerInvoker")]
	public interface IPushListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a push is received.
		/// </summary>
		/// <param name="p0">The received PushMessage.</param>
		/// <param name="p1">A boolean indicating foreground state in which the message was received.</param>
		[global::Android.Runtime.Register ("onPushReceived", "(Lcom/urbanairship/push/PushMessage;Z)V", "GetOnPushReceived_Lcom_urbanairship_push_PushMessage_ZHandler:UrbanAirship.Push.IPushListenerInvoker, AirshipBindings.Android.Core")]
		void OnPushReceived (global::UrbanAirship.Push.PushMessage p0, bool p1);
	}
}
