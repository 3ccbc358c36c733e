namespace UrbanAirship.Channel {
	/// <summary>
	/// Interface for when the NamedUser ID is changed/refreshed.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/channel/NamedUserListener", "", "UrbanAirship.Channel.INamedUserListenerInvoker")]
	public interface INamedUserListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when the Named ID has changed.
		/// </summary>
		[global::Android.Runtime.Register ("onNamedUserIdChanged", "(Ljava/lang/String;)V", "GetOnNamedUserIdChanged_Ljava_lang_String_Handler:UrbanAirship.Channel.INamedUserListenerInvoker, AirshipBindings.Android.Core")]
		void OnNamedUserIdChanged (string p0);
	}
}
