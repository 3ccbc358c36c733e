/*
 * Binds the Java job info class to a managed type. The type has no members beyond its peer-member
 * table and a constructor that wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Job {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.job']/class[@name='JobInfo']"
	[global::Android.Runtime.Register ("com/urbanairship/job/JobInfo", DoNotGenerateAcw=true)]
	public partial class JobInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/job/JobInfo", typeof (JobInfo));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Takes an existing handle; transfer decides reference ownership.
		/// </summary>
		protected JobInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
