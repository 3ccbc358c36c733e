using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Channel {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.channel']/class[@name='AttributeEditor']"
	[global::Android.Runtime.Register ("com/elnonix/channel/AttributeEditor", DoNotGenerateAcw=true)]
	public partial class AttributeEditor : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/channel/AttributeEditor", typeof (AttributeEditor));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected AttributeEditor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.channel']/class[@name='AttributeMutation']"
	[global::Android.Runtime.Register ("com/elnonix/channel/AttributeMutation", DoNotGenerateAcw=true)]
	public partial class AttributeMutation : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/channel/AttributeMutation", typeof (AttributeMutation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected AttributeMutation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.channel']/class[@name='TagGroupsEditor']"
	[global::Android.Runtime.Register ("com/elnonix/channel/TagGroupsEditor", DoNotGenerateAcw=true)]
	public partial class TagGroupsEditor : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/channel/TagGroupsEditor", typeof (TagGroupsEditor));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected TagGroupsEditor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.channel']/class[@name='TagGroupsMutation']"
	[global::Android.Runtime.Register ("com/elnonix/channel/TagGroupsMutation", DoNotGenerateAcw=true)]
	public partial class TagGroupsMutation : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/channel/TagGroupsMutation", typeof (TagGroupsMutation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected TagGroupsMutation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
