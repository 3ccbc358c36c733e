namespace UrbanAirship.Push {
	/// <summary>
	/// Listener for push token changes.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/PushTokenListener", "", "UrbanAirship.Push.IPushTokenListenerInvoker")]
	public interface IPushTokenListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when the push token has been updated.
		/// </summary>
		/// <param name="p0">The new push token.</param>
		[global::Android.Runtime.Register ("onPushTokenUpdated", "(Ljava/lang/String;)V", "GetOnPushTokenUpdated_Ljava_lang_String_Handler:UrbanAirship.Push.IPushTokenListenerInvoker, AirshipBindings.Android.Core")]
		void OnPushTokenUpdated (string p0);
	}
}
