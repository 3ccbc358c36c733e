/*
 * Binds two Java JSON classes. JsonValue is the return type of IJsonSerializable.ToJsonValue, so
 * implementors hand back one of these wrappers. Each class has a static peer-member table keyed by
 * its Java class name and a protected constructor that wraps an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Json {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.json']/class[@name='JsonMap']"
	[global::Android.Runtime.Register ("com/urbanairship/json/JsonMap", DoNotGenerateAcw=true)]
	public partial class JsonMap : global::Java.Lang.Object {
		/// <summary>
		/// Static, so one lookup table serves every JsonMap instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/json/JsonMap", typeof (JsonMap));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected JsonMap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.json']/class[@name='JsonValue']"
	[global::Android.Runtime.Register ("com/urbanairship/json/JsonValue", DoNotGenerateAcw=true)]
	public partial class JsonValue : global::Java.Lang.Object {
		/// <summary>
		/// A separate table from JsonMap's, because each names its own Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/json/JsonValue", typeof (JsonValue));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected JsonValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
