/*
 * Binds the Java image request options class. Instances come from Java and are passed as the third
 * argument of IImageLoader.Load; only a protected handle-wrapping constructor exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Images {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.images']/class[@name='ImageRequestOptions']"
	[global::Android.Runtime.Register ("com/urbanairship/images/ImageRequestOptions", DoNotGenerateAcw=true)]
	public partial class ImageRequestOptions : global::Java.Lang.Object {
		/// <summary>
		/// Shared by all instances; it must name the matching Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/images/ImageRequestOptions", typeof (ImageRequestOptions));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected ImageRequestOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
