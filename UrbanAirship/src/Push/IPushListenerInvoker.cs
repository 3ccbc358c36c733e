/*
 * Wraps a Java PushListener so managed code can call onPushReceived on it, and routes Java calls
 * of that method to a managed IPushListener. Construction validates the handle and holds a global
 * reference to the object's class for method lookups until Dispose. Outgoing calls pack the
 * message handle and the boolean into a two-slot JNI argument array; incoming calls convert the
 * message handle to a managed PushMessage and pass the boolean through unchanged.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push {
	[global::Android.Runtime.Register ("com/urbanairship/push/PushListener", DoNotGenerateAcw=true)]
	internal class IPushListenerInvoker : global::Java.Lang.Object, IPushListener {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/PushListener", typeof (IPushListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Returns the per-instance class reference rather than the interface's class, so it
			// reflects the wrapped object's actual Java class.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IPushListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IPushListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws before the base constructor keeps the handle when the object is not a
			// PushListener.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.push.PushListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete means a repeated Dispose call deletes nothing.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPushListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class's local reference is promoted to a global one so class_ref outlives this
			// call, then the local is released.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		private static Delegate cb_onPushReceived_Lcom_urbanairship_push_PushMessage_Z;
#pragma warning disable 0169
		static Delegate GetOnPushReceived_Lcom_urbanairship_push_PushMessage_ZHandler ()
		{
			// The marshaling delegate, typed for two handles plus a boolean, is built once and
			// cached statically.
			if (cb_onPushReceived_Lcom_urbanairship_push_PushMessage_Z == null)
				cb_onPushReceived_Lcom_urbanairship_push_PushMessage_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_V) n_OnPushReceived_Lcom_urbanairship_push_PushMessage_Z);
			return cb_onPushReceived_Lcom_urbanairship_push_PushMessage_Z;
		}

		static void n_OnPushReceived_Lcom_urbanairship_push_PushMessage_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			global::UrbanAirship.Push.IPushListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.IPushListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java caller owns native_p0, so the wrapper is made with DoNotTransfer; p1
			// arrives as a plain bool.
			global::UrbanAirship.Push.PushMessage p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.PushMessage> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnPushReceived (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onPushReceived_Lcom_urbanairship_push_PushMessage_Z;
		public unsafe void OnPushReceived (global::UrbanAirship.Push.PushMessage? p0, bool p1)
		{
			// Signature "(Lcom/urbanairship/push/PushMessage;Z)V" must match the Java method exactly;
			// looked up once and cached.
			if (id_onPushReceived_Lcom_urbanairship_push_PushMessage_Z == IntPtr.Zero)
				id_onPushReceived_Lcom_urbanairship_push_PushMessage_Z = JNIEnv.GetMethodID (class_ref, "onPushReceived", "(Lcom/urbanairship/push/PushMessage;Z)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// The boolean goes into its JValue directly; only object arguments need a handle.
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onPushReceived_Lcom_urbanairship_push_PushMessage_Z, __args);
		}

	}
}
