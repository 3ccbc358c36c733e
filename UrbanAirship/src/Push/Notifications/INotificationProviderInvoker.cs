/*
 * Bridges a Java object that implements the notification provider contract to the managed
 * INotificationProvider interface, in both directions. Managed calls enter through the three
 * public methods, which look up a JNI method ID from the instance's own class reference on first
 * use, pack the arguments as raw handles and invoke the Java object. Java calls enter through the
 * static n_ methods, which resolve managed peers for the receiver and arguments, call the
 * interface method and hand any result back as a handle. Construction must pass Validate before
 * capturing the object's class, and Dispose releases that class reference.
 */
using System;
using System.Runtime.CompilerServices;


using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push.Notifications {
	/// <summary>
	/// Wraps Java objects that implement the provider contract but have no managed peer of their
	/// own.
	/// </summary>
	[Register ("com/urbanairship/push/notifications/NotificationProvider", DoNotGenerateAcw=true)]
	internal class INotificationProviderInvoker : global::Java.Lang.Object, global::UrbanAirship.Push.Notifications.INotificationProvider {
		/// <summary>
		/// Shared by every instance; it names the contract type, so java_class_ref below is the
		/// interface class, not the class of any wrapped object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/notifications/NotificationProvider", typeof (INotificationProviderInvoker));

		/// <summary>
		/// Used only for the instance check in Validate; the method lookups use the per-instance
		/// class_ref instead.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Uses the wrapped object's actual class rather than the contract class that
		/// java_class_ref holds.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Holds a global reference to the wrapped object's actual class, which may be a subclass
		/// of the contract type; Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Turns a raw handle into the interface; the transfer value passed in decides whether the
		/// resulting wrapper owns the reference.
		/// </summary>
		public static global::UrbanAirship.Push.Notifications.INotificationProvider GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.INotificationProvider> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so a wrong type throws before any
		/// reference is owned.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// Casts are checked against the contract type, so any Java class that implements it
			// passes.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.push.notifications.NotificationProvider"));
			// Hands the handle back unchanged so the check can sit inside the base constructor
			// call.
			return handle;
		}

		/// <summary>
		/// Frees the class global reference once; setting it to zero makes a repeated Dispose do
		/// nothing.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Because ThresholdClass returns this field, it too reads zero after this line.
			this.class_ref = IntPtr.Zero;
			// The object's own handle is left to the base class; this override frees only
			// class_ref, which the base does not manage.
			base.Dispose (disposing);
		}

		public INotificationProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is turned into a global one and deleted right away; local
			// references are valid only for the current JNI frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// Must follow the base constructor, since Handle is only set once that has run.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Filled on the first call to the handler below and reused afterwards, so each later call
		/// returns the same delegate.
		/// </summary>
		static Delegate cb_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate, creating it through JNINativeWrapper only when the field is
		/// still null.
		/// </summary>
		static Delegate GetOnCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_Handler ()
		{
			if (cb_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_ == null)
				cb_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_OnCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_);
			return cb_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_;
		}

		/// <summary>
		/// Java calls back into managed code here; the result is returned as a new local reference,
		/// which Java then owns.
		/// </summary>
		static IntPtr n_OnCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// The receiver is resolved as the interface, so any managed peer implementing it can
			// receive the call, not only this invoker.
			global::UrbanAirship.Push.Notifications.INotificationProvider __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.INotificationProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer because the argument references belong to the Java caller, so the
			// wrappers must not release them.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::UrbanAirship.Push.Notifications.NotificationArguments p1 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationArguments> (native_p1, JniHandleOwnership.DoNotTransfer);
			// Dispatches through the interface, so whichever managed type the peer resolved to
			// supplies the implementation.
			global::UrbanAirship.Push.Notifications.NotificationResult __ret = __this.OnCreateNotification (p0, p1);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs are looked up lazily on the first call and kept per instance, because they
		/// come from this object's own class_ref.
		/// </summary>
		IntPtr id_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_;
		/// <summary>
		/// Managed-to-Java direction: the call goes to the wrapped Java object through base.Handle,
		/// not to any managed override.
		/// </summary>
		public unsafe global::UrbanAirship.Push.Notifications.NotificationResult OnCreateNotification (global::Android.Content.Context p0, global::UrbanAirship.Push.Notifications.NotificationArguments p1)
		{
			// For example, the first call finds the field at zero and queries class_ref; every
			// later call on this instance skips the lookup and reuses the stored ID.
			if (id_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_ == IntPtr.Zero)
				id_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_ = JNIEnv.GetMethodID (class_ref, "onCreateNotification", "(Landroid/content/Context;Lcom/urbanairship/push/notifications/NotificationArguments;)Lcom/urbanairship/push/notifications/NotificationResult;");
			// One slot per Java parameter, in declaration order; the array lives on the stack only
			// for this call.
			JValue* __args = stackalloc JValue [2];
			// A null argument is passed as a zero handle, leaving Java to decide how it treats
			// null.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// TransferLocalRef lets the wrapper take ownership of the returned local reference and
			// release it; a null Java result gives null.
			global::UrbanAirship.Push.Notifications.NotificationResult __ret = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationResult> (JNIEnv.CallObjectMethod (base.Handle, id_onCreateNotification_Landroid_content_Context_Lcom_urbanairship_push_notifications_NotificationArguments_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate cb_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_;
#pragma warning disable 0169
		static Delegate GetOnCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_Handler ()
		{
			if (cb_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_ == null)
				cb_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_OnCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_);
			return cb_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_;
		}

		/// <summary>
		/// Mirror of the callback above for building arguments from a push message; the receiving
		/// peer and both arguments are borrowed, not owned.
		/// </summary>
		static IntPtr n_OnCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::UrbanAirship.Push.Notifications.INotificationProvider __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.INotificationProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The push message is wrapped with DoNotTransfer like the context, since the Java
			// caller keeps ownership of it.
			global::UrbanAirship.Push.PushMessage p1 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.PushMessage> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::UrbanAirship.Push.Notifications.NotificationArguments __ret = __this.OnCreateNotificationArguments (p0, p1);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		IntPtr id_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_;
		public unsafe global::UrbanAirship.Push.Notifications.NotificationArguments OnCreateNotificationArguments (global::Android.Content.Context p0, global::UrbanAirship.Push.PushMessage p1)
		{
			// Uses its own cached ID field, so each of the three methods pays for its lookup
			// separately on first use.
			if (id_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_ == IntPtr.Zero)
				id_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_ = JNIEnv.GetMethodID (class_ref, "onCreateNotificationArguments", "(Landroid/content/Context;Lcom/urbanairship/push/PushMessage;)Lcom/urbanairship/push/notifications/NotificationArguments;");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			// Same ownership rule as OnCreateNotification: the local reference from Java is
			// consumed by the returned wrapper.
			global::UrbanAirship.Push.Notifications.NotificationArguments __ret = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationArguments> (JNIEnv.CallObjectMethod (base.Handle, id_onCreateNotificationArguments_Landroid_content_Context_Lcom_urbanairship_push_PushMessage_, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Cached like the other two callback delegates; its callback takes three object arguments
		/// and returns nothing.
		/// </summary>
		static Delegate cb_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_;
#pragma warning disable 0169
		static Delegate GetOnNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_Handler ()
		{
			if (cb_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_ == null)
				cb_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_);
			return cb_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_;
		}

		/// <summary>
		/// Java-to-managed entry for the three-argument method; with a void result no reference
		/// crosses back to Java.
		/// </summary>
		static void n_OnNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::UrbanAirship.Push.Notifications.INotificationProvider __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.INotificationProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Notification p1 = global::Java.Lang.Object.GetObject<global::Android.App.Notification> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::UrbanAirship.Push.Notifications.NotificationArguments p2 = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationArguments> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnNotificationCreated (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_;
		/// <summary>
		/// Unlike the two methods above, nothing comes back from Java, so there is no result to
		/// wrap or release.
		/// </summary>
		public unsafe void OnNotificationCreated (global::Android.Content.Context p0, global::Android.App.Notification p1, global::UrbanAirship.Push.Notifications.NotificationArguments p2)
		{
			// The signature string must match the Java declaration exactly, parameter types and
			// void return included, or GetMethodID finds nothing.
			if (id_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_ == IntPtr.Zero)
				id_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_ = JNIEnv.GetMethodID (class_ref, "onNotificationCreated", "(Landroid/content/Context;Landroid/app/Notification;Lcom/urbanairship/push/notifications/NotificationArguments;)V");
			// Three slots for the three parameters; their order must match the signature string
			// above.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			// No return value, so no reference needs releasing; exceptions raised in Java surface
			// through the JNI call.
			JNIEnv.CallVoidMethod (base.Handle, id_onNotificationCreated_Landroid_content_Context_Landroid_app_Notification_Lcom_urbanairship_push_notifications_NotificationArguments_, __args);
		}
	}
}
