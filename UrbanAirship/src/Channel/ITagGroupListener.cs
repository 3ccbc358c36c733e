namespace UrbanAirship.Channel {
	/// <summary>
	/// Listener for tag group mutations.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/channel/TagGroupListener", "", "UrbanAirship.Channel.ITagGroupListenerInvoker")]
	public interface ITagGroupListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when a tag group mutation is successfully uploaded.
		/// </summary>
		[global::Android.Runtime.Register ("onTagGroupsMutationUploaded", "(Ljava/lang/String;Lcom/urbanairship/channel/TagGroupsMutation;)V", "GetOnTagGroupsMutationUploaded_Ljava_lang_String_Lcom_urbanairship_channel_TagGroupsMutation_Handler:UrbanAirship.Channel.ITagGroupListenerInvoker, AirshipBindings.Android.Core")]
		void OnTagGroupsMutationUploaded (string p0, global::UrbanAirship.Channel.TagGroupsMutation p1);
	}
}
