/*
 * Wraps a Java object that implements the InternalNotificationListener interface so managed code
 * can call it, and routes calls from Java into a managed implementation of the same interface. The
 * constructor checks the handle's type, then keeps a global reference to the object's runtime
 * class, which later method lookups use and Dispose releases. OnNotificationResponse forwards a
 * managed call to Java through a lazily cached method ID. The static n_ callback turns the raw JNI
 * handles of a Java call back into managed objects and calls the managed listener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push {
	[global::Android.Runtime.Register ("com/urbanairship/push/InternalNotificationListener", DoNotGenerateAcw=true)]
	internal class IInternalNotificationListenerInvoker : global::Java.Lang.Object, IInternalNotificationListener {
		/// <summary>
		/// Binds the Java interface name to this type; java_class_ref comes from it and is the
		/// class Validate tests against.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/InternalNotificationListener", typeof (IInternalNotificationListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Global reference to the wrapped object's own class, set in the constructor and zero
		/// after Dispose.
		/// </summary>
		IntPtr class_ref;

		public static IInternalNotificationListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IInternalNotificationListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle, so an object of the wrong type
			// throws InvalidCastException instead of being wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.push.InternalNotificationListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after the delete keeps a second Dispose call from deleting the
			// same global reference again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IInternalNotificationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference valid only for the current JNI frame, so it
			// is promoted to a global one and the local is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		private static Delegate cb_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
#pragma warning disable 0169
		static Delegate GetOnNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_Handler ()
		{
			// Created once and kept in a static field so every request gets the same delegate and
			// it stays reachable while native code may call it.
			if (cb_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ == null)
				cb_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_);
			return cb_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
		}

		static void n_OnNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// DoNotTransfer is used because the incoming handles are local references owned by the
			// JNI caller, so the wrappers must not free them.
			global::UrbanAirship.Push.IInternalNotificationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.IInternalNotificationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationInfo p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationActionButtonInfo p1 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationActionButtonInfo> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.OnNotificationResponse (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
		public unsafe void OnNotificationResponse (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1)
		{
			// Looked up on first use from class_ref and cached per instance; the signature string
			// must match the Java method.
			if (id_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ == IntPtr.Zero)
				id_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ = JNIEnv.GetMethodID (class_ref, "onNotificationResponse", "(Lcom/urbanairship/push/NotificationInfo;Lcom/urbanairship/push/NotificationActionButtonInfo;)V");
			JValue* __args = stackalloc JValue [2];
			// A null managed argument reaches Java as a null reference, a zero handle.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onNotificationResponse_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_, __args);
		}

	}
}
