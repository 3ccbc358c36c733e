/*
 * Turns the Java attribute-upload and tag-group-upload listener callbacks into managed events.
 * Each implementor creates its Java peer, keeps a sender object, and on a callback wraps the two
 * callback arguments in an EventArgs and raises its single Handler with that sender. With no
 * Handler set, a callback does nothing. __IsEmpty lets a caller check whether a listener has lost
 * its last subscriber.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace UrbanAirship.Channel {
	public partial class AttributeEventArgs : global::System.EventArgs {
		/// <summary>
		/// Both values are stored as given and exposed read-only; null is not checked.
		/// </summary>
		public AttributeEventArgs (string p0, IList<global::UrbanAirship.Channel.AttributeMutation> p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		string p0;
		public string P0 {
			get { return p0; }
		}

		IList<global::UrbanAirship.Channel.AttributeMutation> p1;
		public IList<global::UrbanAirship.Channel.AttributeMutation> P1 {
			get { return p1; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/urbanairship/channel/AttributeListenerImplementor")]
	internal sealed partial class IAttributeListenerImplementor : global::Java.Lang.Object, IAttributeListener {
		object sender;

		/// <summary>
		/// The Java object is started with the no-argument constructor and the base takes over the
		/// local reference. FinishCreateInstance must run on that handle before the object is used,
		/// and sender is stored last.
		/// </summary>
		public IAttributeListenerImplementor (object sender)
			: base (global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/channel/AttributeListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// A public multicast delegate field; null means no subscribers.
		/// </summary>
		public EventHandler<AttributeEventArgs> Handler;

		public void OnAttributeMutationsUploaded (string p0, IList<global::UrbanAirship.Channel.AttributeMutation> p1)
		{
			// Copied to a local so a concurrent unsubscribe cannot null it between the check and
			// the call.
			var __h = Handler;
			if (__h != null)
				__h (sender, new AttributeEventArgs (p0, p1));
		}

		/// <summary>
		/// True when Handler is null.
		/// </summary>
		internal static bool __IsEmpty (IAttributeListenerImplementor value)
		{
			return value.Handler == null;
		}
	}

	public partial class TagGroupEventArgs : global::System.EventArgs {
		public TagGroupEventArgs (string p0, global::UrbanAirship.Channel.TagGroupsMutation p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		string p0;
		public string P0 {
			get { return p0; }
		}

		global::UrbanAirship.Channel.TagGroupsMutation p1;
		public global::UrbanAirship.Channel.TagGroupsMutation P1 {
			get { return p1; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/urbanairship/channel/TagGroupListenerImplementor")]
	internal sealed partial class ITagGroupListenerImplementor : global::Java.Lang.Object, ITagGroupListener {
		object sender;

		public ITagGroupListenerImplementor (object sender)
			: base (global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/channel/TagGroupListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<TagGroupEventArgs> Handler;

		/// <summary>
		/// The mutation object from Java is passed through unchanged in TagGroupEventArgs.P1.
		/// </summary>
		public void OnTagGroupsMutationUploaded (string p0, global::UrbanAirship.Channel.TagGroupsMutation p1)
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new TagGroupEventArgs (p0, p1));
		}

		internal static bool __IsEmpty (ITagGroupListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
