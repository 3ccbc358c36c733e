/*
 * Lets managed code call handleTag on a Java object that implements the WrapperTagHandler
 * interface, and lets Java calls reach a managed handler. The constructor first checks the handle
 * against the interface class. It then keeps a global reference to the object's own class.
 * HandleTag looks up the method ID on that class once and calls it through JNI, and Dispose frees
 * the reference. The static callback turns raw handles from Java into managed objects and forwards
 * them to the interface method.
 */
using System;
using Android.Runtime;

namespace Org.Sufficientlysecure.Htmltextview {
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/WrapperTagHandler", DoNotGenerateAcw=true)]
	internal class IWrapperTagHandlerInvoker : global::Java.Lang.Object, IWrapperTagHandler {
		/// <summary>
		/// Keyed on the interface name, so java_class_ref, and through it Validate, test against
		/// the interface rather than against the object's concrete class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/WrapperTagHandler", typeof (IWrapperTagHandlerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Unlike java_class_ref, this returns the per-instance class_ref, which is the runtime
			// class of the wrapped object.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new IWrapperTagHandler GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IWrapperTagHandler> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs as the argument to the base constructor, so an object that does not implement
			// the interface throws InvalidCastException, naming its actual class, before any
			// wrapper state is set up.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.sufficientlysecure.htmltextview.WrapperTagHandler"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset let Dispose run more than once without deleting the
			// same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IWrapperTagHandlerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one so it stays valid after this
			// JNI frame ends, and the local copy is then deleted.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_;
#pragma warning disable 0169
		static Delegate GetHandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_Handler ()
		{
			if (cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ == null)
				cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZLLL_Z) n_HandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_);
			return cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_;
		}

		static bool n_HandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			// Handles are taken with DoNotTransfer because Java keeps owning them for the duration
			// of the call.
			var __this = global::Java.Lang.Object.GetObject<IWrapperTagHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			var p2 = global::Java.Lang.Object.GetObject<global::Android.Text.IEditable> (native_p2, JniHandleOwnership.DoNotTransfer);
			var p3 = global::Java.Lang.Object.GetObject<global::Org.Xml.Sax.IAttributes> (native_p3, JniHandleOwnership.DoNotTransfer);
			return __this.HandleTag (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_;
		public unsafe bool HandleTag (bool p0, string p1, global::Android.Text.IEditable p2, global::Org.Xml.Sax.IAttributes p3)
		{
			// The method ID is resolved once per instance against class_ref and reused on later
			// calls.
			if (id_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ == IntPtr.Zero)
				id_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ = JNIEnv.GetMethodID (class_ref, "handleTag", "(ZLjava/lang/String;Landroid/text/Editable;Lorg/xml/sax/Attributes;)Z");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			// A null editable or attributes argument reaches Java as a null reference.
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			var __rm = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
			return __rm;
		}
	}
}
