/*
 * Binds four Java channel classes to managed types: two editors and two mutation types. Each class
 * ties itself to its Java class name through one static JniPeerMembers, returned from the
 * JniPeerMembers override, and has only a protected constructor that wraps an existing Java
 * reference. No other members are declared here. AttributeMutation and TagGroupsMutation instances
 * reach managed code through the upload listener callbacks.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Channel {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AttributeEditor']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/AttributeEditor", DoNotGenerateAcw=true)]
	public partial class AttributeEditor : global::Java.Lang.Object {
		/// <summary>
		/// Static and shared by every instance; the name string must match the Java class, because
		/// member calls are resolved against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/AttributeEditor", typeof (AttributeEditor));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Wraps an existing handle instead of creating a Java object; transfer says whether the
		/// wrapper takes over that reference.
		/// </summary>
		protected AttributeEditor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AttributeMutation']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/AttributeMutation", DoNotGenerateAcw=true)]
	public partial class AttributeMutation : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/AttributeMutation", typeof (AttributeMutation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Only reachable from subclasses or the runtime, which uses it to wrap AttributeMutation
		/// references from a listener callback.
		/// </summary>
		protected AttributeMutation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagGroupsEditor']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/TagGroupsEditor", DoNotGenerateAcw=true)]
	public partial class TagGroupsEditor : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/TagGroupsEditor", typeof (TagGroupsEditor));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected TagGroupsEditor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagGroupsMutation']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/TagGroupsMutation", DoNotGenerateAcw=true)]
	public partial class TagGroupsMutation : global::Java.Lang.Object {
		/// <summary>
		/// Used when TagGroupsMutation values are passed to OnTagGroupsMutationUploaded.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/TagGroupsMutation", typeof (TagGroupsMutation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected TagGroupsMutation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
