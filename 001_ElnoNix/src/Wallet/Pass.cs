using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Wallet {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.wallet']/class[@name='Pass']"
	[global::Android.Runtime.Register ("com/elnonix/wallet/Pass", DoNotGenerateAcw=true)]
	public partial class Pass : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/wallet/Pass", typeof (Pass));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Pass (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
