/*
 * Binds the Java header-delegate interface in both directions. A managed class implementing the
 * interface supplies a string-to-string map from OnCreateAnalyticsHeaders, which reaches Java
 * through the n_OnCreateAnalyticsHeaders callback. The invoker does the reverse: it wraps a Java
 * object implementing the interface so managed code can call its method through JNI. It checks the
 * object's type on construction, keeps a global reference to the object's class, and resolves the
 * method ID on the first call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Analytics {
	public partial class AnalyticsClass {
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/interface[@name='Analytics.AnalyticsHeaderDelegate']"
		[Register ("com/urbanairship/analytics/Analytics$AnalyticsHeaderDelegate", "", "UrbanAirship.Analytics.AnalyticsClass/IAnalyticsHeaderDelegateInvoker")]
		public interface IAnalyticsHeaderDelegate : IJavaObject, IDisposable, IJavaPeerable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/interface[@name='Analytics.AnalyticsHeaderDelegate']/method[@name='onCreateAnalyticsHeaders' and count(parameter)=0]"
			[Register ("onCreateAnalyticsHeaders", "()Ljava/util/Map;", "GetOnCreateAnalyticsHeadersHandler:UrbanAirship.Analytics.AnalyticsClass/IAnalyticsHeaderDelegateInvoker, AirshipBindings.Android.Core")]
			IDictionary<string, string>? OnCreateAnalyticsHeaders ();
		}

		[global::Android.Runtime.Register ("com/urbanairship/analytics/Analytics$AnalyticsHeaderDelegate", DoNotGenerateAcw=true)]
		internal class IAnalyticsHeaderDelegateInvoker : global::Java.Lang.Object, IAnalyticsHeaderDelegate {

			/// <summary>
			/// Reference to the interface class itself, used only to check incoming handles in
			/// Validate.
			/// </summary>
			static IntPtr java_class_ref {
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
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the wrapped object's own class, owned by this invoker and
			/// released in Dispose; method IDs are looked up against it.
			/// </summary>
			IntPtr class_ref;

			public static IAnalyticsHeaderDelegate? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IAnalyticsHeaderDelegate> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Runs before the base constructor takes the handle, so an object that does not
				// implement the interface fails with InvalidCastException naming its Java class.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.analytics.Analytics.AnalyticsHeaderDelegate"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// The global class reference is freed once and then zeroed, so a second Dispose
				// does not free it again.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IAnalyticsHeaderDelegateInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference; it is promoted to a global one that
				// outlives this call, and the local one is deleted.
				IntPtr __jlc = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (__jlc);
				JNIEnv.DeleteLocalRef (__jlc);
			}

			static Delegate cb_onCreateAnalyticsHeaders;
			static Delegate GetOnCreateAnalyticsHeadersHandler ()
			{
				if (cb_onCreateAnalyticsHeaders == null)
					cb_onCreateAnalyticsHeaders = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_OnCreateAnalyticsHeaders);
				return cb_onCreateAnalyticsHeaders;
			}

			static IntPtr n_OnCreateAnalyticsHeaders (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.AnalyticsClass.IAnalyticsHeaderDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Converts the managed map, which may be null, into a new local Map reference that
				// the Java caller owns.
				return global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (__this.OnCreateAnalyticsHeaders ());
			}

#pragma warning disable 1591

			IntPtr id_onCreateAnalyticsHeaders;
			public IDictionary<string, string>? OnCreateAnalyticsHeaders ()
			{
				// The method ID is cached per invoker after the first call, and FromJniHandle
				// takes ownership of the returned Map's local reference.
				if (id_onCreateAnalyticsHeaders == IntPtr.Zero)
					id_onCreateAnalyticsHeaders = JNIEnv.GetMethodID (class_ref, "onCreateAnalyticsHeaders", "()Ljava/util/Map;");
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_onCreateAnalyticsHeaders), JniHandleOwnership.TransferLocalRef);
			}

#pragma warning restore 1591

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/Analytics$AnalyticsHeaderDelegate", typeof (IAnalyticsHeaderDelegateInvoker));
		}
	}
}
