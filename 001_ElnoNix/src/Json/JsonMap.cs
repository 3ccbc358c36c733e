using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Json {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.json']/class[@name='JsonMap']"
	[global::Android.Runtime.Register ("com/elnonix/json/JsonMap", DoNotGenerateAcw=true)]
	public partial class JsonMap : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/json/JsonMap", typeof (JsonMap));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected JsonMap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.json']/class[@name='JsonValue']"
	[global::Android.Runtime.Register ("com/elnonix/json/JsonValue", DoNotGenerateAcw=true)]
	public partial class JsonValue : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/json/JsonValue", typeof (JsonValue));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected JsonValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
