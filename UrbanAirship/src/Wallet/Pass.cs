/*
 * Managed peer of a Java pass class, with no members of its own: Register and the static member
 * table tie it to the Java type, and ICallback.OnResult hands instances to C# code.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Wallet {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.wallet']/class[@name='Pass']"
	[global::Android.Runtime.Register ("com/urbanairship/wallet/Pass", DoNotGenerateAcw=true)]
	public partial class Pass : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/wallet/Pass", typeof (Pass));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Pass (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
