/*
 * Lets C# code call a Java object that implements com.urbanairship.app.ActivityMonitor through
 * JNI, and gives Java a way to call into a managed object of the same interface. Going from C# to
 * Java, each member looks up its JNI method ID once, stores it in a per-instance field and invokes
 * it on the wrapped handle; list results come back wrapped in JavaList. Going the other way, the
 * static n_ methods are shaped as JNI callbacks: they find the managed object behind the Java
 * handle and forward the call, and each Get...Handler method builds that callback's delegate once
 * and caches it. The constructor validates the handle before the base class takes it, then pins a
 * global class reference that every method-ID lookup depends on until Dispose releases it.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;
using Android.App;
using UrbanAirship;
namespace UrbanAirship.App {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.app']/interface[@name='ActivityMonitor']"
	[Register ("com/urbanairship/app/ActivityMonitor", DoNotGenerateAcw=true)]
	internal class IActivityMonitorInvoker : global::Java.Lang.Object, global::UrbanAirship.App.IActivityMonitor {

		/// <summary>
		/// Binds the Java interface name to this class. java_class_ref, JniPeerMembers and
		/// ThresholdType all read from it, so the string must match the Java interface name
		/// exactly.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/app/ActivityMonitor", typeof (IActivityMonitorInvoker));

		/// <summary>
		/// Handle of the ActivityMonitor interface class itself, used only by Validate's instance
		/// check. This differs from class_ref, which is the runtime class of the wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete Java class of the wrapped object, taken from class_ref, rather than
		/// the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, created in the constructor and
		/// deleted in Dispose. Every GetMethodID call below resolves against it, so it must stay
		/// valid until disposal.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed object for a Java handle. transfer tells the runtime whether
		/// ownership of that reference passes to it.
		/// </summary>
		public static global::UrbanAirship.App.IActivityMonitor? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the constructor initializer, before the base class takes the handle. A
		/// handle whose object does not implement ActivityMonitor therefore throws
		/// InvalidCastException before any wrapper exists, and the message names the object's
		/// actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.app.ActivityMonitor"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and then zeroes it, so a second Dispose does not
		/// delete it again. The base class releases the object handle afterwards.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference, which is valid only in the current JNI frame.
		/// It is promoted to a global reference so later calls can use it, and the local one is
		/// freed at once so it does not hold a slot in the local reference table.
		/// </summary>
		public IActivityMonitorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so the delegate is created at most once and shared by all instances; it is null
		/// until the handler is first requested.
		/// </summary>
		static Delegate? cb_isAppForegrounded;
#pragma warning disable 0169
		static Delegate GetIsAppForegroundedHandler ()
		{
			if (cb_isAppForegrounded == null)
				cb_isAppForegrounded = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAppForegrounded);
			return cb_isAppForegrounded;
		}

		/// <summary>
		/// Looks up the managed object with DoNotTransfer because Java still owns native__this,
		/// then returns that object's property as the callback result. The ! asserts that the
		/// lookup is not null.
		/// </summary>
		static bool n_IsAppForegrounded (IntPtr jnienv, IntPtr native__this)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsAppForegrounded;
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero means the method ID has not been looked up yet. "()Z" is the JNI signature for a
		/// method that takes no arguments and returns a boolean.
		/// </summary>
		IntPtr id_isAppForegrounded;
		public bool IsAppForegrounded {
			get {
				if (id_isAppForegrounded == IntPtr.Zero)
					id_isAppForegrounded = JNIEnv.GetMethodID (class_ref, "isAppForegrounded", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isAppForegrounded);
			}
		}

		static Delegate? cb_getResumedActivities;
#pragma warning disable 0169
		static Delegate GetGetResumedActivitiesHandler ()
		{
			if (cb_getResumedActivities == null)
				cb_getResumedActivities = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResumedActivities);
			return cb_getResumedActivities;
		}

		/// <summary>
		/// Converts the managed list into a new local JNI reference and returns that reference to
		/// the Java caller.
		/// </summary>
		static IntPtr n_GetResumedActivities (IntPtr jnienv, IntPtr native__this)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Android.App.Activity>.ToLocalJniHandle (__this.ResumedActivities);
		}
#pragma warning restore 0169

		IntPtr id_getResumedActivities;
		/// <summary>
		/// TransferLocalRef hands the local reference returned by CallObjectMethod to the JavaList
		/// wrapper, which then owns it, so the reference is not leaked.
		/// </summary>
		public System.Collections.Generic.IList<global::Android.App.Activity>? ResumedActivities {
			get {
				if (id_getResumedActivities == IntPtr.Zero)
					id_getResumedActivities = JNIEnv.GetMethodID (class_ref, "getResumedActivities", "()Ljava/util/List;");
				return JavaList<global::Android.App.Activity>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getResumedActivities), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_addActivityListener_Lcom_urbanairship_app_ActivityListener_;
#pragma warning disable 0169
		static Delegate GetAddActivityListener_Lcom_urbanairship_app_ActivityListener_Handler ()
		{
			if (cb_addActivityListener_Lcom_urbanairship_app_ActivityListener_ == null)
				cb_addActivityListener_Lcom_urbanairship_app_ActivityListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddActivityListener_Lcom_urbanairship_app_ActivityListener_);
			return cb_addActivityListener_Lcom_urbanairship_app_ActivityListener_;
		}

		/// <summary>
		/// The listener handle is wrapped without taking ownership. It may resolve to null, and
		/// null is passed through to the managed AddActivityListener unchanged.
		/// </summary>
		static void n_AddActivityListener_Lcom_urbanairship_app_ActivityListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.App.IActivityListener? p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddActivityListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_addActivityListener_Lcom_urbanairship_app_ActivityListener_;
		/// <summary>
		/// A null listener is sent as a zero handle, which is Java null. Any other listener is cast
		/// to Java.Lang.Object to get its handle, so it must be a Java-backed object. The
		/// stackalloc buffer holds the single argument only for the duration of the call.
		/// </summary>
		public unsafe void AddActivityListener (global::UrbanAirship.App.IActivityListener? p0)
		{
			if (id_addActivityListener_Lcom_urbanairship_app_ActivityListener_ == IntPtr.Zero)
				id_addActivityListener_Lcom_urbanairship_app_ActivityListener_ = JNIEnv.GetMethodID (class_ref, "addActivityListener", "(Lcom/urbanairship/app/ActivityListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_addActivityListener_Lcom_urbanairship_app_ActivityListener_, __args);
		}

		static Delegate? cb_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_;
#pragma warning disable 0169
		static Delegate GetAddApplicationListener_Lcom_urbanairship_app_ApplicationListener_Handler ()
		{
			if (cb_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_ == null)
				cb_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddApplicationListener_Lcom_urbanairship_app_ApplicationListener_);
			return cb_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_;
		}

		static void n_AddApplicationListener_Lcom_urbanairship_app_ApplicationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.App.IApplicationListener? p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IApplicationListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddApplicationListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_;
		/// <summary>
		/// Works like AddActivityListener, with the ApplicationListener type in the JNI signature.
		/// </summary>
		public unsafe void AddApplicationListener (global::UrbanAirship.App.IApplicationListener? p0)
		{
			if (id_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_ == IntPtr.Zero)
				id_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_ = JNIEnv.GetMethodID (class_ref, "addApplicationListener", "(Lcom/urbanairship/app/ApplicationListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_addApplicationListener_Lcom_urbanairship_app_ApplicationListener_, __args);
		}

		static Delegate? cb_getResumedActivities_Lcom_urbanairship_Predicate_;
#pragma warning disable 0169
		static Delegate GetGetResumedActivities_Lcom_urbanairship_Predicate_Handler ()
		{
			if (cb_getResumedActivities_Lcom_urbanairship_Predicate_ == null)
				cb_getResumedActivities_Lcom_urbanairship_Predicate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetResumedActivities_Lcom_urbanairship_Predicate_);
			return cb_getResumedActivities_Lcom_urbanairship_Predicate_;
		}

		static IntPtr n_GetResumedActivities_Lcom_urbanairship_Predicate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.IPredicate? p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.IPredicate> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JavaList<global::Android.App.Activity>.ToLocalJniHandle (__this.GetResumedActivities (p0));
		}
#pragma warning restore 0169

		IntPtr id_getResumedActivities_Lcom_urbanairship_Predicate_;
		/// <summary>
		/// Overload of getResumedActivities that takes a Predicate. The JNI signature tells it
		/// apart from the no-argument version, which is why it needs its own method-ID field. A
		/// null predicate is passed as Java null.
		/// </summary>
		public unsafe System.Collections.Generic.IList<global::Android.App.Activity>? GetResumedActivities (global::UrbanAirship.IPredicate? p0)
		{
			if (id_getResumedActivities_Lcom_urbanairship_Predicate_ == IntPtr.Zero)
				id_getResumedActivities_Lcom_urbanairship_Predicate_ = JNIEnv.GetMethodID (class_ref, "getResumedActivities", "(Lcom/urbanairship/Predicate;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			return JavaList<global::Android.App.Activity>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getResumedActivities_Lcom_urbanairship_Predicate_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_removeActivityListener_Lcom_urbanairship_app_ActivityListener_;
#pragma warning disable 0169
		static Delegate GetRemoveActivityListener_Lcom_urbanairship_app_ActivityListener_Handler ()
		{
			if (cb_removeActivityListener_Lcom_urbanairship_app_ActivityListener_ == null)
				cb_removeActivityListener_Lcom_urbanairship_app_ActivityListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveActivityListener_Lcom_urbanairship_app_ActivityListener_);
			return cb_removeActivityListener_Lcom_urbanairship_app_ActivityListener_;
		}

		static void n_RemoveActivityListener_Lcom_urbanairship_app_ActivityListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.App.IActivityListener? p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveActivityListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeActivityListener_Lcom_urbanairship_app_ActivityListener_;
		/// <summary>
		/// Mirrors AddActivityListener but calls removeActivityListener, with the same rules for
		/// null and for the cast to Java.Lang.Object.
		/// </summary>
		public unsafe void RemoveActivityListener (global::UrbanAirship.App.IActivityListener? p0)
		{
			if (id_removeActivityListener_Lcom_urbanairship_app_ActivityListener_ == IntPtr.Zero)
				id_removeActivityListener_Lcom_urbanairship_app_ActivityListener_ = JNIEnv.GetMethodID (class_ref, "removeActivityListener", "(Lcom/urbanairship/app/ActivityListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_removeActivityListener_Lcom_urbanairship_app_ActivityListener_, __args);
		}

		static Delegate? cb_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_;
#pragma warning disable 0169
		static Delegate GetRemoveApplicationListener_Lcom_urbanairship_app_ApplicationListener_Handler ()
		{
			if (cb_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_ == null)
				cb_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveApplicationListener_Lcom_urbanairship_app_ApplicationListener_);
			return cb_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_;
		}

		static void n_RemoveApplicationListener_Lcom_urbanairship_app_ApplicationListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::UrbanAirship.App.IActivityMonitor __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IActivityMonitor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.App.IApplicationListener? p0 = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IApplicationListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveApplicationListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_;
		/// <summary>
		/// Mirrors AddApplicationListener but calls removeApplicationListener.
		/// </summary>
		public unsafe void RemoveApplicationListener (global::UrbanAirship.App.IApplicationListener? p0)
		{
			if (id_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_ == IntPtr.Zero)
				id_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_ = JNIEnv.GetMethodID (class_ref, "removeApplicationListener", "(Lcom/urbanairship/app/ApplicationListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (Handle, id_removeApplicationListener_Lcom_urbanairship_app_ApplicationListener_, __args);
		}

	}
}
