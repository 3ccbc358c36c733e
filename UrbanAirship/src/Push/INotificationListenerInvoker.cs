/*
 * Lets managed code call a Java object that implements the notification listener interface, and
 * lets Java calls reach a managed implementation. The constructor checks the handle, then keeps
 * the object's own runtime class as a global ref. Each outbound method uses that ref to look up
 * its method ID on first use, and Dispose releases it. Each of the five callbacks has two halves.
 * An outbound method packs its arguments into a stack JValue array and calls Java. A static n_
 * entry point, reached through a cached delegate, maps borrowed handles back to managed objects
 * and forwards the call. Two callbacks return a boolean; the other three are void.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push {
	/// <summary>
	/// Wraps a Java object implementing the NotificationListener interface; the five callbacks
	/// below follow the same pattern as one another.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/NotificationListener", DoNotGenerateAcw=true)]
	internal class INotificationListenerInvoker : global::Java.Lang.Object, INotificationListener {
		/// <summary>
		/// One peer-member table shared by every instance; it binds the Java interface name to this
		/// managed type, and both java_class_ref and the JniPeerMembers override read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/NotificationListener", typeof (INotificationListenerInvoker));

		/// <summary>
		/// Handle of the interface class, owned by _members and not released here; within this
		/// class only Validate reads it.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the object's own runtime class captured in the constructor, not the interface
		/// class; after Dispose it reads as IntPtr.Zero.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type recorded in the shared peer-member table, paired with ThresholdClass
		/// above.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global class ref owned by this instance: set once in the constructor, deleted and zeroed
		/// in Dispose, and used by every outbound method to resolve its method ID.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Goes through the runtime's handle-to-object mapping instead of constructing an invoker
		/// directly; transfer decides whether the caller's reference is handed over or only
		/// borrowed.
		/// </summary>
		public static INotificationListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<INotificationListener> (handle, transfer);
		}

		/// <summary>
		/// Rejects handles that do not implement the interface, with InvalidCastException naming
		/// the actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// Static and called inside the base(...) argument list, so the type check runs before
			// the base constructor sees the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.push.NotificationListener"));
			// The handle is returned unchanged so the call can sit directly in the constructor
			// chain.
			return handle;
		}

		/// <summary>
		/// Releases this class's own global ref first, then hands off to the base disposal.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// Deletes the global class ref taken in the constructor; zeroing it keeps a repeated
			// Dispose harmless.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The class lookup has to wait for the body because it reads this.Handle, which exists
		/// only after the base constructor has taken the validated handle.
		/// </summary>
		public INotificationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class local ref is promoted to a global ref and freed at once, so no local ref
			// leaks out of the constructor.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so one marshaling delegate serves every instance; null until the getter below
		/// first runs.
		/// </summary>
		private static Delegate cb_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
#pragma warning disable 0169
		/// <summary>
		/// The delegate shape matches the n_ method below: JNI environment, this, two object
		/// handles, no return value.
		/// </summary>
		static Delegate GetOnNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_Handler ()
		{
			// Cached so the marshaling delegate is built once and stays reachable while registered
			// with Java.
			if (cb_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ == null)
				cb_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_);
			return cb_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
		}

		/// <summary>
		/// Handles arrive borrowed; the Java caller keeps ownership of this object and both
		/// arguments.
		/// </summary>
		static void n_OnNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Each handle is mapped back to its managed object; the ! only silences nullable
			// analysis and adds no runtime check.
			global::UrbanAirship.Push.INotificationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.INotificationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationInfo p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationActionButtonInfo p1 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationActionButtonInfo> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// Dispatch is through the interface, so whichever managed INotificationListener the
			// Java object maps to receives the call.
			__this.OnNotificationBackgroundAction (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache, IntPtr.Zero until the first outbound call.
		/// </summary>
		IntPtr id_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
		public unsafe void OnNotificationBackgroundAction (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1)
		{
			// Resolved lazily against the concrete class and cached for later calls.
			if (id_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ == IntPtr.Zero)
				id_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ = JNIEnv.GetMethodID (class_ref, "onNotificationBackgroundAction", "(Lcom/urbanairship/push/NotificationInfo;Lcom/urbanairship/push/NotificationActionButtonInfo;)V");
			// The argument array lives on the stack for this call only; its length must equal the
			// Java parameter count, two here.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// The Java method runs on the wrapped object's handle with the cached ID; it is void,
			// so nothing comes back.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onNotificationBackgroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_, __args);
		}

		/// <summary>
		/// Shared delegate cache for the dismissed callback, filled on first request.
		/// </summary>
		private static Delegate cb_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_;
#pragma warning disable 0169
		/// <summary>
		/// Uses the single-handle void shape, matching the n_ method's three parameters.
		/// </summary>
		static Delegate GetOnNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_Handler ()
		{
			if (cb_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_ == null)
				cb_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_);
			return cb_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_;
		}

		/// <summary>
		/// Only the notification handle comes across; like the other entry points it borrows rather
		/// than owns it.
		/// </summary>
		static void n_OnNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.Push.INotificationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.INotificationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationInfo p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnNotificationDismissed (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for onNotificationDismissed, resolved against class_ref on first use.
		/// </summary>
		IntPtr id_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_;
		public unsafe void OnNotificationDismissed (global::UrbanAirship.Push.NotificationInfo? p0)
		{
			// A single-argument callback, so only one JValue slot is allocated.
			if (id_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_ == IntPtr.Zero)
				id_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_ = JNIEnv.GetMethodID (class_ref, "onNotificationDismissed", "(Lcom/urbanairship/push/NotificationInfo;)V");
			JValue* __args = stackalloc JValue [1];
			// A null notification is sent as a null Java reference, IntPtr.Zero.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Void call, so nothing is read back from Java.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onNotificationDismissed_Lcom_urbanairship_push_NotificationInfo_, __args);
		}

		/// <summary>
		/// Shared delegate cache for the foreground-action callback.
		/// </summary>
		private static Delegate cb_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
#pragma warning disable 0169
		static Delegate GetOnNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_Handler ()
		{
			// Unlike the void callbacks, this one returns a boolean to Java, hence the _Z
			// marshaler.
			if (cb_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ == null)
				cb_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_OnNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_);
			return cb_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
		}

		/// <summary>
		/// The boolean result from the managed listener is returned straight to the Java caller.
		/// </summary>
		static bool n_OnNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::UrbanAirship.Push.INotificationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.INotificationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationInfo p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationActionButtonInfo p1 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationActionButtonInfo> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// The listener's answer is kept and returned as the Java method's boolean result; for
			// example, false from the listener reaches Java as false.
			bool __ret = __this.OnNotificationForegroundAction (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the boolean-returning onNotificationForegroundAction.
		/// </summary>
		IntPtr id_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_;
		public unsafe bool OnNotificationForegroundAction (global::UrbanAirship.Push.NotificationInfo? p0, global::UrbanAirship.Push.NotificationActionButtonInfo? p1)
		{
			// The signature ends in Z, so CallBooleanMethod must be used; calling it as void would
			// not match the Java method.
			if (id_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ == IntPtr.Zero)
				id_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_ = JNIEnv.GetMethodID (class_ref, "onNotificationForegroundAction", "(Lcom/urbanairship/push/NotificationInfo;Lcom/urbanairship/push/NotificationActionButtonInfo;)Z");
			JValue* __args = stackalloc JValue [2];
			// Null arguments become null Java references.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// The Java boolean result is read back and handed to the managed caller as is.
			var __rm = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_onNotificationForegroundAction_Lcom_urbanairship_push_NotificationInfo_Lcom_urbanairship_push_NotificationActionButtonInfo_, __args);
			return __rm;
		}

		/// <summary>
		/// Shared delegate cache for the opened callback.
		/// </summary>
		private static Delegate cb_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_;
#pragma warning disable 0169
		static Delegate GetOnNotificationOpened_Lcom_urbanairship_push_NotificationInfo_Handler ()
		{
			// The _Z shape here means environment, this, one handle and a boolean return, matching
			// the n_ method below.
			if (cb_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_ == null)
				cb_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnNotificationOpened_Lcom_urbanairship_push_NotificationInfo_);
			return cb_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_;
		}

		/// <summary>
		/// Returns the managed listener's result to Java unchanged.
		/// </summary>
		static bool n_OnNotificationOpened_Lcom_urbanairship_push_NotificationInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The native this handle is borrowed and mapped to its managed listener before the
			// call.
			global::UrbanAirship.Push.INotificationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.INotificationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationInfo p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.OnNotificationOpened (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for onNotificationOpened; zero means not yet looked up.
		/// </summary>
		IntPtr id_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_;
		public unsafe bool OnNotificationOpened (global::UrbanAirship.Push.NotificationInfo? p0)
		{
			// Signature "(...)Z" must match the Java method exactly or GetMethodID finds nothing.
			if (id_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_ == IntPtr.Zero)
				id_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_ = JNIEnv.GetMethodID (class_ref, "onNotificationOpened", "(Lcom/urbanairship/push/NotificationInfo;)Z");
			// One slot, since onNotificationOpened takes a single argument.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Unlike the void callbacks, the result of CallBooleanMethod is passed back to the
			// managed caller.
			var __rm = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_onNotificationOpened_Lcom_urbanairship_push_NotificationInfo_, __args);
			return __rm;
		}

		/// <summary>
		/// Shared delegate cache for the posted callback.
		/// </summary>
		private static Delegate cb_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_;
#pragma warning disable 0169
		static Delegate GetOnNotificationPosted_Lcom_urbanairship_push_NotificationInfo_Handler ()
		{
			// Void callback with one reference argument, so the PPL_V marshaler is used.
			if (cb_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_ == null)
				cb_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnNotificationPosted_Lcom_urbanairship_push_NotificationInfo_);
			return cb_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_;
		}

		/// <summary>
		/// Borrowed handles again; the Java caller keeps ownership of the notification.
		/// </summary>
		static void n_OnNotificationPosted_Lcom_urbanairship_push_NotificationInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.Push.INotificationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.INotificationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.Push.NotificationInfo p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.NotificationInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Void dispatch to the managed listener; nothing returns to Java.
			__this.OnNotificationPosted (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance ID field for onNotificationPosted, zero until first use.
		/// </summary>
		IntPtr id_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_;
		public unsafe void OnNotificationPosted (global::UrbanAirship.Push.NotificationInfo? p0)
		{
			// Resolved once per instance and then reused.
			if (id_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_ == IntPtr.Zero)
				id_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_ = JNIEnv.GetMethodID (class_ref, "onNotificationPosted", "(Lcom/urbanairship/push/NotificationInfo;)V");
			// Single slot for the one notification argument.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// Last of the five outbound calls; like the others it needs the class_ref set in the
			// constructor to find its method ID.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onNotificationPosted_Lcom_urbanairship_push_NotificationInfo_, __args);
		}

	}
}
