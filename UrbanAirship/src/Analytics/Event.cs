/*
 * Binds the Java analytics Event and AssociatedIdentifiers classes to .NET. Each wrapper keeps
 * only a cached lookup of its Java class and a protected constructor that wraps an existing Java
 * object, so instances come from subclasses or from Java. IAnalyticsListener hands Event objects
 * to its callbacks. AssociatedIdentifiers nests an abstract Editor wrapper built the same way.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Analytics {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Event']"
	[global::Android.Runtime.Register ("com/urbanairship/analytics/Event", DoNotGenerateAcw=true)]
	public partial class Event : global::Java.Lang.Object {
		/// <summary>
		/// Lookup of the Java Event class, used for every member call on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/Event", typeof (Event));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Protected: wraps an existing Java event; transfer says who owns the reference.
		/// </summary>
		protected Event (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='AssociatedIdentifiers']"
	[global::Android.Runtime.Register ("com/urbanairship/analytics/AssociatedIdentifiers", DoNotGenerateAcw=true)]
	public partial class AssociatedIdentifiers : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/AssociatedIdentifiers", typeof (AssociatedIdentifiers));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected AssociatedIdentifiers (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='AssociatedIdentifiers.Editor']"
		[global::Android.Runtime.Register ("com/urbanairship/analytics/AssociatedIdentifiers$Editor", DoNotGenerateAcw=true)]
		public abstract partial class Editor : global::Java.Lang.Object {
			/// <summary>
			/// The nested Editor has its own lookup under the $-joined Java nested-class name.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/AssociatedIdentifiers$Editor", typeof (Editor));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected Editor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
