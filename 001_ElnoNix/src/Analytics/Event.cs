using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Analytics {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.analytics']/class[@name='Event']"
	[global::Android.Runtime.Register ("com/elnonix/analytics/Event", DoNotGenerateAcw=true)]
	public partial class Event : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/analytics/Event", typeof (Event));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Event (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.analytics']/class[@name='AssociatedIdentifiers']"
	[global::Android.Runtime.Register ("com/elnonix/analytics/AssociatedIdentifiers", DoNotGenerateAcw=true)]
	public partial class AssociatedIdentifiers : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/analytics/AssociatedIdentifiers", typeof (AssociatedIdentifiers));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected AssociatedIdentifiers (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.analytics']/class[@name='AssociatedIdentifiers.Editor']"
		[global::Android.Runtime.Register ("com/elnonix/analytics/AssociatedIdentifiers$Editor", DoNotGenerateAcw=true)]
		public abstract partial class Editor : global::Java.Lang.Object {
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/analytics/AssociatedIdentifiers$Editor", typeof (Editor));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected Editor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
