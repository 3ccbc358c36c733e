namespace UrbanAirship.Channel {
	/// <summary>
	/// Listener for attribute mutations.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/channel/AttributeListener", "", "UrbanAirship.Channel.IAttributeListenerInvoker")]
	public interface IAttributeListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when attribute mutations are successfully uploaded.
		/// </summary>
		[global::Android.Runtime.Register ("onAttributeMutationsUploaded", "(Ljava/lang/String;Ljava/util/List;)V", "GetOnAttributeMutationsUploaded_Ljava_lang_String_Ljava_util_List_Handler:UrbanAirship.Channel.IAttributeListenerInvoker, AirshipBindings.Android.Core")]
		void OnAttributeMutationsUploaded (string p0, global::System.Collections.Generic.IList<UrbanAirship.Channel.AttributeMutation> p1);
	}
}
