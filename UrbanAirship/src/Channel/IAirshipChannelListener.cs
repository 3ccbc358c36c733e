namespace UrbanAirship.Channel {
	/// <summary>
	/// Public interface for channel changes.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/channel/AirshipChannelListener", "", "UrbanAirship.Channel.IAirshipChannelListenerInvoker")]
	public interface IAirshipChannelListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when the channel ID is created.
		/// </summary>
		[global::Android.Runtime.Register ("onChannelCreated", "(Ljava/lang/String;)V", "GetOnChannelCreated_Ljava_lang_String_Handler:UrbanAirship.Channel.IAirshipChannelListenerInvoker, AirshipBindings.Android.Core")]
		void OnChannelCreated (string p0);
		/// <summary>
		/// Called when the channel ID is updated.
		/// </summary>
		[global::Android.Runtime.Register ("onChannelUpdated", "(Ljava/lang/String;)V", "GetOnChannelUpdated_Ljava_lang_String_Handler:UrbanAirship.Channel.IAirshipChannelListenerInvoker, AirshipBindings.Android.Core")]
		void OnChannelUpdated (string p0);
	}
}
