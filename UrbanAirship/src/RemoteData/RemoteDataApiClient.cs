/*
 * Wraps the Java remote-data API client class for .NET but exposes none of its members. Its only
 * constructor is protected and takes an existing JNI handle, so instances come from the runtime
 * wrapping Java objects or from subclasses.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.RemoteData {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteDataApiClient']"
	[Register ("com/urbanairship/remotedata/RemoteDataApiClient", DoNotGenerateAcw=true)]
	public partial class RemoteDataApiClient : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/remotedata/RemoteDataApiClient", typeof (RemoteDataApiClient));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RemoteDataApiClient); }
		}

		protected RemoteDataApiClient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
