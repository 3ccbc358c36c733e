/*
 * Wraps two Java reactive types, Observable and Subscription, with nothing beyond the JNI
 * plumbing; a Subscription is what IScheduler.Schedule returns. Neither has a public constructor,
 * so instances only come from Java handles that the runtime wraps.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Reactive {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.reactive']/class[@name='Observable']"
	[global::Android.Runtime.Register ("com/urbanairship/reactive/Observable", DoNotGenerateAcw=true)]
	public partial class Observable : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/reactive/Observable", typeof (Observable));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Handle constructor used by the runtime; transfer decides whether the wrapper owns the
		/// reference.
		/// </summary>
		protected Observable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.reactive']/class[@name='Subscription']"
	[global::Android.Runtime.Register ("com/urbanairship/reactive/Subscription", DoNotGenerateAcw=true)]
	public partial class Subscription : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/reactive/Subscription", typeof (Subscription));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The only constructor, so Subscription objects reach managed code only as results of Java
		/// calls such as Schedule.
		/// </summary>
		protected Subscription (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
