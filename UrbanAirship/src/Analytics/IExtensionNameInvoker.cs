/*
 * Binds a Java annotation type that declares no members of its own, so IExtensionName only
 * inherits the annotation methods. IExtensionNameInvoker wraps a Java object of that type. It
 * validates the handle, keeps a global reference to the object's class, and forwards
 * annotationType, equals, hashCode and toString through method IDs cached on first use. Each of
 * these methods also has a cb_ field and n_ target, which let Java call a managed implementation
 * through the IAnnotation interface.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Analytics {
	public partial class AnalyticsClass {
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/interface[@name='Analytics.ExtensionName']"
		[Register ("com/urbanairship/analytics/Analytics$ExtensionName", "", "UrbanAirship.Analytics.AnalyticsClass/IExtensionNameInvoker")]
		public partial interface IExtensionName : global::Java.Lang.Annotation.IAnnotation {

		}

		[global::Android.Runtime.Register ("com/urbanairship/analytics/Analytics$ExtensionName", DoNotGenerateAcw=true)]
		internal class IExtensionNameInvoker : global::Java.Lang.Object, IExtensionName {

			/// <summary>
			/// Class reference of the annotation type, used by Validate to test incoming handles.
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
			/// Global reference to the wrapped object's class; released in Dispose.
			/// </summary>
			IntPtr class_ref;

			public static IExtensionName? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IExtensionName> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Rejects, with InvalidCastException, a handle whose object is not an instance of
				// the annotation type, before the base constructor stores it.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.analytics.Analytics.ExtensionName"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Freed once and zeroed so a repeated Dispose does nothing further.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IExtensionNameInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local class reference from GetObjectClass is promoted to a global one and
				// then deleted.
				IntPtr __jlc = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (__jlc);
				JNIEnv.DeleteLocalRef (__jlc);
			}

			static Delegate cb_annotationType;
			static Delegate GetAnnotationTypeHandler ()
			{
				if (cb_annotationType == null)
					cb_annotationType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AnnotationType);
				return cb_annotationType;
			}

			static IntPtr n_AnnotationType (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.AnalyticsClass.IExtensionName> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Calls through IAnnotation so the implementation's interface member runs, and
				// returns the Class as a new local reference for Java.
				return JNIEnv.ToLocalJniHandle (((global::Java.Lang.Annotation.IAnnotation) __this).AnnotationType ());
			}

#pragma warning disable 1591

			IntPtr id_annotationType;
			public unsafe global::Java.Lang.Class? AnnotationType ()
			{
				if (id_annotationType == IntPtr.Zero)
					id_annotationType = JNIEnv.GetMethodID (class_ref, "annotationType", "()Ljava/lang/Class;");
				// GetObject takes over the returned Class's local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod (Handle, id_annotationType), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_equals_Ljava_lang_Object_;
			static Delegate GetEquals_Ljava_lang_Object_Handler ()
			{
				if (cb_equals_Ljava_lang_Object_ == null)
					cb_equals_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Equals_Ljava_lang_Object_);
				return cb_equals_Ljava_lang_Object_;
			}

			static bool n_Equals_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj)
			{
				var __this = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.AnalyticsClass.IExtensionName> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer);
				// The argument is wrapped without taking ownership of the caller's reference, and
				// a Java null becomes null.
				return ((global::Java.Lang.Annotation.IAnnotation) __this).Equals (obj);
			}

			IntPtr id_equals_Ljava_lang_Object_;
			public unsafe bool Equals (global::Java.Lang.Object? obj)
			{
				if (id_equals_Ljava_lang_Object_ == IntPtr.Zero)
					id_equals_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "equals", "(Ljava/lang/Object;)Z");
				JValue* __args = stackalloc JValue [1];
				// A null argument is sent as Java null, and the result comes from the Java
				// object's own equals.
				__args [0] = new JValue (obj == null ? IntPtr.Zero : obj.Handle);
				return JNIEnv.CallBooleanMethod (Handle, id_equals_Ljava_lang_Object_, __args);
			}

			static Delegate cb_hashCode;
			static Delegate GetGetHashCodeHandler ()
			{
				if (cb_hashCode == null)
					cb_hashCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHashCode);
				return cb_hashCode;
			}

			static int n_GetHashCode (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.AnalyticsClass.IExtensionName> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The int result needs no conversion or reference cleanup.
				return ((global::Java.Lang.Annotation.IAnnotation) __this).GetHashCode ();
			}

			IntPtr id_hashCode;
			public unsafe int GetHashCode ()
			{
				if (id_hashCode == IntPtr.Zero)
					id_hashCode = JNIEnv.GetMethodID (class_ref, "hashCode", "()I");
				// The method ID for hashCode is cached per invoker like the others.
				return JNIEnv.CallIntMethod (Handle, id_hashCode);
			}

			static Delegate cb_toString;
			static Delegate GetToStringHandler ()
			{
				if (cb_toString == null)
					cb_toString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToString);
				return cb_toString;
			}

			static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.AnalyticsClass.IExtensionName> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The managed string becomes a new local reference owned by the Java caller.
				return JNIEnv.NewString (((global::Java.Lang.Annotation.IAnnotation) __this).ToString ());
			}

			IntPtr id_toString;
			public unsafe string ToString ()
			{
				if (id_toString == IntPtr.Zero)
					id_toString = JNIEnv.GetMethodID (class_ref, "toString", "()Ljava/lang/String;");
				// The local reference to the Java string is released after its text is copied.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_toString), JniHandleOwnership.TransferLocalRef);
			}

#pragma warning restore 1591

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/Analytics$ExtensionName", typeof (IExtensionNameInvoker));
		}
	}
}
