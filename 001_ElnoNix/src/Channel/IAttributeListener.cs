namespace ElnoNix.Channel {
	/// <summary>
	/// Listener for attribute mutations.
	/// </summary>
	[global::Android.Runtime.Register ("com/elnonix/channel/AttributeListener", "", "ElnoNix.Channel.IAttributeListenerInvoker")]
	public interface IAttributeListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when attribute mutations are successfully uploaded.
		/// </summary>
		[global::Android.Runtime.Register ("onAttributeMutationsUploaded", "(Ljava/lang/String;Ljava/util/List;)V", "GetOnAttributeMutationsUploaded_Ljava_lang_String_Ljava_util_List_Handler:ElnoNix.Channel.IAttributeListenerInvoker, AirshipBindings.Android.Core")]
		void OnAttributeMutationsUploaded (string p0, global::System.Collections.Generic.IList<ElnoNix.Channel.AttributeMutation> p1);
	}
}
