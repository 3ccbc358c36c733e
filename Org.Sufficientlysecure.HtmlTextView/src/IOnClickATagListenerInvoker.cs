/*
 * Lets C# call a Java object that implements the link-click listener interface as if it were
 * IOnClickATagListener, and routes Java calls to a C# implementation the other way. On
 * construction, the invoker checks that the handle's object implements the interface and keeps a
 * global reference to the object's actual class. The onClick method ID is looked up once, on the
 * first call, against that class and reused afterwards. The static n_ path turns Java arguments
 * into C# values and returns the C# OnClick result to Java as a boolean.
 */
using System;
using Android.Runtime;

namespace Org.Sufficientlysecure.Htmltextview {
	/// <summary>
	/// Registered under the Java interface name, so this type wraps a Java listener object when it
	/// reaches C#.
	/// </summary>
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/OnClickATagListener", DoNotGenerateAcw=true)]
	internal class IOnClickATagListenerInvoker : global::Java.Lang.Object, IOnClickATagListener {
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/OnClickATagListener", typeof (IOnClickATagListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Returns the per-instance class_ref, the object's concrete class, rather than the
			// interface class held in _members.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to this Java object's concrete class. It is created in the constructor
		/// and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so that callers get the wrapper typed as the interface.
		/// </summary>
		public static new IOnClickATagListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnClickATagListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes ownership of the handle. For example, a handle to
		/// an object that does not implement the listener interface throws InvalidCastException
		/// naming that object's Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.sufficientlysecure.htmltextview.OnClickATagListener"));
			return handle;
		}

		/// <summary>
		/// Releases the class reference at most once. Zeroing the field makes a second Dispose skip
		/// the DeleteGlobalRef.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnClickATagListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid within the current
			// native frame. It is promoted to a global reference for the wrapper's lifetime, and
			// the local reference is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_Z) n_OnClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_);
			return cb_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls into a C# listener through this method. The view and both strings are
		/// converted without taking ownership, and the boolean returned by the C# OnClick goes back
		/// to Java unchanged.
		/// </summary>
		static bool n_OnClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.OnClick (p0, p1, p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The method ID is cached per instance because it is resolved against that instance's
		/// concrete class, not the interface.
		/// </summary>
		IntPtr id_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_;
		public unsafe bool OnClick (global::Android.Views.View p0, string p1, string p2)
		{
			if (id_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onClick", "(Landroid/view/View;Ljava/lang/String;Ljava/lang/String;)Z");
			// Both strings become Java local references that are deleted right after the call, so
			// none build up across repeated clicks.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (native_p2);
			// Calls Java's onClick on the wrapped object and passes its boolean result straight
			// back to the caller.
			var __rm = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_onClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
			return __rm;
		}

	}
}
