namespace ElnoNix.Channel {
	/// <summary>
	/// Listener for tag group mutations.
	/// </summary>
	[global::Android.Runtime.Register ("com/elnonix/channel/TagGroupListener", "", "ElnoNix.Channel.ITagGroupListenerInvoker")]
	public interface ITagGroupListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a tag group mutation is successfully uploaded.
		/// </summary>
		[global::Android.Runtime.Register ("onTagGroupsMutationUploaded", "(Ljava/lang/String;Lcom/elnonix/channel/TagGroupsMutation;)V", "GetOnTagGroupsMutationUploaded_Ljava_lang_String_Lcom_elnonix_channel_TagGroupsMutation_Handler:ElnoNix.Channel.ITagGroupListenerInvoker, AirshipBindings.Android.Core")]
		void OnTagGroupsMutationUploaded (string p0, global::ElnoNix.Channel.TagGroupsMutation p1);
	}
}
