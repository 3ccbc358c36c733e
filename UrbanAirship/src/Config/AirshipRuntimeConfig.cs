/*
 * Binds the Java runtime config class to a managed type, with only a static peer-member table and
 * a protected constructor that wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Urbanairship.Config {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.config']/class[@name='AirshipRuntimeConfig']"
	[global::Android.Runtime.Register ("com/urbanairship/config/AirshipRuntimeConfig", DoNotGenerateAcw=true)]
	public partial class AirshipRuntimeConfig : global::Java.Lang.Object {
		/// <summary>
		/// The Java class name here decides which class member calls resolve against.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/config/AirshipRuntimeConfig", typeof (AirshipRuntimeConfig));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected AirshipRuntimeConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
