using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elnonix.Config {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.config']/class[@name='AirshipRuntimeConfig']"
	[global::Android.Runtime.Register ("com/elnonix/config/AirshipRuntimeConfig", DoNotGenerateAcw=true)]
	public partial class AirshipRuntimeConfig : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/config/AirshipRuntimeConfig", typeof (AirshipRuntimeConfig));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected AirshipRuntimeConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
