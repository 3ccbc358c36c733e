/*
 * Binds the Java locale manager class to a managed type. Locale changes themselves arrive through
 * ILocaleChangedListener as a Java Locale.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Locale {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.locale']/class[@name='LocaleManager']"
	[global::Android.Runtime.Register ("com/urbanairship/locale/LocaleManager", DoNotGenerateAcw=true)]
	public partial class LocaleManager : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/locale/LocaleManager", typeof (LocaleManager));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Wraps a reference from Java; no public constructor exists.
		/// </summary>
		protected LocaleManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
