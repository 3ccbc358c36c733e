/*
 * Exposes a Java PendingResult object to managed code as a peer that also implements ICancelable
 * and the Java Future interface. Each property and method packs its arguments into
 * JniArgumentValue slots and invokes the Java method with the matching signature through the
 * shared _members table, wrapping any returned reference with TransferLocalRef. In the other
 * direction, each static n_ method is the entry point Java reaches when it calls a method that a
 * managed subclass overrides; it looks up the managed peer from the native handle and forwards to
 * the virtual member. The Get…Handler methods build those entry-point delegates on first use and
 * cache them in static cb_ fields.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Util.Concurrent;

namespace UrbanAirship {
	/// <summary>
	/// The Java class is generic in T, but values surface here as Java.Lang.Object, so callers cast
	/// what Result and Get return to the type they expect.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/PendingResult", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public class PendingResult : global::Java.Lang.Object, global::UrbanAirship.ICancelable, global::Java.Util.Concurrent.IFuture {
		// jclass and jobject are already declared in the base type.
		/// <summary>Gets the fully qualified name of the Java type.</summary>
		/// <remarks>
		/// <para>Gets the fully qualified name of the Java type. This can be
		/// used with methods like JNIEnv.FindClass() to get the <c>jclass</c>.</para>
		/// <para>Note: For nested types, the fully qualified name will include
		/// the outer type's name separated by a <c>$</c> instead of a dot (<c>.</c>)</para>
		/// </remarks>
		internal new static IntPtr class_ref {
			get {
				// Hides the base class_ref so that it returns the JNI class handle for
				// com/urbanairship/PendingResult, which _members holds.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// The runtime uses this class and ThresholdType as the boundary between calls on this
			// exact type and calls on a managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// _members is the one method-ID lookup table for this type; each __id string below must be
		// a Java name plus its JNI signature, such as "isDone.()Z" for a no-argument method that
		// returns boolean, or the method cannot be found when it is called.
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/PendingResult", typeof (PendingResult));
		// Wraps an existing Java object; transfer states whether this peer takes over the given
		// reference or leaves it with the caller.
		protected PendingResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/constructor[@name='PendingResult' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe PendingResult () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java instance is already attached to this peer, so no
			// second one is created.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() rather than typeof(PendingResult) lets a managed subclass get an instance
			// of its own Java counterpart class.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is attached before FinishCreateInstance runs the Java constructor, so an
			// overridden method that Java calls during construction can find this peer;
			// TransferLocalRef hands the local reference to the peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
#pragma warning disable 0169
		// Starts null and is filled once by GetIsCancelledHandler, then the same delegate is
		// returned on every later request.
		static Delegate? cb_isCancelled;
#pragma warning restore 0169

		static Delegate GetIsCancelledHandler ()
		{
			if (cb_isCancelled is null)
				cb_isCancelled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCancelled);
			return cb_isCancelled;
		}

		// Java calls this when it invokes isCancelled on an object whose managed type overrides
		// IsCancelled; DoNotTransfer leaves the incoming reference owned by the JNI caller.
		static bool n_IsCancelled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsCancelled;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='isCancelled' and count(parameter)=0]"
		public virtual unsafe bool IsCancelled {
			[Register ("isCancelled", "()Z", "GetIsCancelledHandler")]
			get {
				const string __id = "isCancelled.()Z";
				// A virtual Java call, so if the Java object belongs to a subclass, that
				// subclass's isCancelled answers.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_isDone;
#pragma warning restore 0169

		static Delegate GetIsDoneHandler ()
		{
			if (cb_isDone is null)
				cb_isDone = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsDone);
			return cb_isDone;
		}

		static bool n_IsDone (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the managed IsDone, which may be an override; the bool goes back to Java
			// as a JNI boolean.
			return __this.IsDone;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='isDone' and count(parameter)=0]"
		public virtual unsafe bool IsDone {
			[Register ("isDone", "()Z", "GetIsDoneHandler")]
			get {
				const string __id = "isDone.()Z";
				// No arguments are passed, so null stands in for the argument array.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getResult;
#pragma warning restore 0169

		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult is null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResult);
			return cb_getResult;
		}

		static IntPtr n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Result is returned as a new local reference, which the JNI caller receives as the
			// method's return value.
			return JNIEnv.ToLocalJniHandle (__this.Result);
		}
#pragma warning disable 0169
		static Delegate? cb_setResult_Ljava_lang_Object_;
#pragma warning restore 0169

		static Delegate GetSetResult_Ljava_lang_Object_Handler ()
		{
			if (cb_setResult_Ljava_lang_Object_ is null)
				cb_setResult_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetResult_Ljava_lang_Object_);
			return cb_setResult_Ljava_lang_Object_;
		}

		static void n_SetResult_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_result)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming object is wrapped without taking ownership, because the reference
			// belongs to the Java caller's JNI frame.
			var result = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_result, JniHandleOwnership.DoNotTransfer)!;
			__this.Result = result;
		}

		public virtual unsafe global::Java.Lang.Object Result {
			[Register ("getResult", "()Ljava/lang/Object;", "GetGetResultHandler")]
			get {
				const string __id = "getResult.()Ljava/lang/Object;";
				// The wrapper takes ownership of the returned local reference, so nothing needs
				// deleting here.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setResult", "(Ljava/lang/Object;)V", "GetSetResult_Ljava_lang_Object_Handler")]
			set {
				const string __id = "setResult.(Ljava/lang/Object;)V";
				// value gets a local reference of its own, which the finally block deletes after
				// the call so that repeated sets do not pile up references in the thread's local
				// frame.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
					// Keeps value reachable until Java has finished with the handle taken from it.
					GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0169
		static Delegate? cb_addCancelable_Lcom_urbanairship_Cancelable_;
#pragma warning restore 0169

		static Delegate GetAddCancelable_Lcom_urbanairship_Cancelable_Handler ()
		{
			if (cb_addCancelable_Lcom_urbanairship_Cancelable_ is null)
				cb_addCancelable_Lcom_urbanairship_Cancelable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddCancelable_Lcom_urbanairship_Cancelable_);
			return cb_addCancelable_Lcom_urbanairship_Cancelable_;
		}

		static IntPtr n_AddCancelable_Lcom_urbanairship_Cancelable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cancelable)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var cancelable = global::Java.Lang.Object.GetObject<UrbanAirship.ICancelable> (native_cancelable, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AddCancelable (cancelable));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='addCancelable' and count(parameter)=1 and parameter[1][@type='com.urbanairship.Cancelable']]"
		[Register ("addCancelable", "(Lcom/urbanairship/Cancelable;)Lcom/urbanairship/PendingResult;", "GetAddCancelable_Lcom_urbanairship_Cancelable_Handler")]
		public virtual unsafe global::UrbanAirship.PendingResult? AddCancelable (global::UrbanAirship.ICancelable? cancelable)
		{
			const string __id = "addCancelable.(Lcom/urbanairship/Cancelable;)Lcom/urbanairship/PendingResult;";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null cancelable is sent as a null Java reference instead of being rejected
				// here; the cast to Java.Lang.Object relies on any non-null ICancelable being a
				// Java-backed object.
				__args [0] = new JniArgumentValue (cancelable == null ? IntPtr.Zero : ((global::Java.Lang.Object) cancelable).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps whatever reference Java returns; whether that is this same object is
				// decided on the Java side.
				return global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (cancelable);
			}
		}
#pragma warning disable 0169
		static Delegate? cb_addResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_;
#pragma warning restore 0169

		static Delegate GetAddResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_Handler ()
		{
			if (cb_addResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_ is null)
				cb_addResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_AddResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_);
			return cb_addResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_;
		}

		static IntPtr n_AddResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_looper, IntPtr native_resultCallback)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var looper = global::Java.Lang.Object.GetObject<global::Android.OS.Looper> (native_looper, JniHandleOwnership.DoNotTransfer)!;
			var resultCallback = global::Java.Lang.Object.GetObject<UrbanAirship.IResultCallback> (native_resultCallback, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AddResultCallback (looper, resultCallback));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='addResultCallback' and count(parameter)=2 and parameter[1][@type='android.os.Looper'] and parameter[2][@type='com.urbanairship.ResultCallback<T>']]"
		[Register ("addResultCallback", "(Landroid/os/Looper;Lcom/urbanairship/ResultCallback;)Lcom/urbanairship/PendingResult;", "GetAddResultCallback_Landroid_os_Looper_Lcom_urbanairship_ResultCallback_Handler")]
		public virtual unsafe global::UrbanAirship.PendingResult? AddResultCallback (global::Android.OS.Looper? looper, global::UrbanAirship.IResultCallback? resultCallback)
		{
			const string __id = "addResultCallback.(Landroid/os/Looper;Lcom/urbanairship/ResultCallback;)Lcom/urbanairship/PendingResult;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				// Arguments must go in the order the JNI signature lists them, Looper first and
				// callback second; each null becomes IntPtr.Zero.
				__args [0] = new JniArgumentValue (looper == null ? IntPtr.Zero : ((global::Java.Lang.Object) looper).Handle);
				__args [1] = new JniArgumentValue (resultCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) resultCallback).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both wrappers stay alive until the call returns, because only their raw handles
				// were placed in __args.
				GC.KeepAlive (looper);
				GC.KeepAlive (resultCallback);
			}
		}
#pragma warning disable 0169
		static Delegate? cb_addResultCallback_Lcom_urbanairship_ResultCallback_;
#pragma warning restore 0169

		static Delegate GetAddResultCallback_Lcom_urbanairship_ResultCallback_Handler ()
		{
			if (cb_addResultCallback_Lcom_urbanairship_ResultCallback_ is null)
				cb_addResultCallback_Lcom_urbanairship_ResultCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddResultCallback_Lcom_urbanairship_ResultCallback_);
			return cb_addResultCallback_Lcom_urbanairship_ResultCallback_;
		}

		// Entry point for the one-argument overload; Java tells the two addResultCallback
		// overloads apart by signature, so each has its own handler and cached delegate.
		static IntPtr n_AddResultCallback_Lcom_urbanairship_ResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resultCallback)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var resultCallback = global::Java.Lang.Object.GetObject<UrbanAirship.IResultCallback> (native_resultCallback, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AddResultCallback (resultCallback));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='addResultCallback' and count(parameter)=1 and parameter[1][@type='com.urbanairship.ResultCallback<T>']]"
		[Register ("addResultCallback", "(Lcom/urbanairship/ResultCallback;)Lcom/urbanairship/PendingResult;", "GetAddResultCallback_Lcom_urbanairship_ResultCallback_Handler")]
		public virtual unsafe global::UrbanAirship.PendingResult? AddResultCallback (global::UrbanAirship.IResultCallback? resultCallback)
		{
			const string __id = "addResultCallback.(Lcom/urbanairship/ResultCallback;)Lcom/urbanairship/PendingResult;";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// Same conversion as the Looper overload, with only the callback handle in the
				// single slot.
				__args [0] = new JniArgumentValue (resultCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) resultCallback).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (resultCallback);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='cancel' and count(parameter)=0]"
		[Register ("cancel", "()Z", "")]
		public unsafe bool Cancel ()
		{
			const string __id = "cancel.()Z";
			// Called non-virtually, so Java runs PendingResult's own cancel() even on a subclass
			// instance, and the empty connector in the Register attribute means Java cannot reach
			// a managed override of this overload.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}
#pragma warning disable 0169
		static Delegate? cb_cancel_Z;
#pragma warning restore 0169

		static Delegate GetCancel_ZHandler ()
		{
			if (cb_cancel_Z is null)
				cb_cancel_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_Z) n_Cancel_Z);
			return cb_cancel_Z;
		}

		static bool n_Cancel_Z (IntPtr jnienv, IntPtr native__this, bool mayInterruptIfRunning)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// mayInterruptIfRunning arrives as a plain JNI boolean and needs no wrapping before it
			// is forwarded.
			return __this.Cancel (mayInterruptIfRunning);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='cancel' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("cancel", "(Z)Z", "GetCancel_ZHandler")]
		public virtual unsafe bool Cancel (bool mayInterruptIfRunning)
		{
			const string __id = "cancel.(Z)Z";

			var __args = stackalloc JniArgumentValue [1];
			// The boolean travels by value in JniArgumentValue, so no reference has to be released
			// afterwards and no finally block is needed.
			__args [0] = new JniArgumentValue (mayInterruptIfRunning);
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
		}
#pragma warning disable 0169
		static Delegate? cb_get;
#pragma warning restore 0169

		static Delegate GetGetHandler ()
		{
			if (cb_get is null)
				cb_get = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Get);
			return cb_get;
		}

		static IntPtr n_Get (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Get ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='get' and count(parameter)=0]"
		[Register ("get", "()Ljava/lang/Object;", "GetGetHandler")]
		public virtual unsafe global::Java.Lang.Object? Get ()
		{
			const string __id = "get.()Ljava/lang/Object;";
			// Under the Future contract this waits for the result; the returned reference becomes
			// owned by the new wrapper.
			return global::Java.Lang.Object.GetObject<Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}
#pragma warning disable 0169
		static Delegate? cb_get_JLjava_util_concurrent_TimeUnit_;
#pragma warning restore 0169

		static Delegate GetGet_JLjava_util_concurrent_TimeUnit_Handler ()
		{
			if (cb_get_JLjava_util_concurrent_TimeUnit_ is null)
				cb_get_JLjava_util_concurrent_TimeUnit_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_L) n_Get_JLjava_util_concurrent_TimeUnit_);
			return cb_get_JLjava_util_concurrent_TimeUnit_;
		}

		static IntPtr n_Get_JLjava_util_concurrent_TimeUnit_ (IntPtr jnienv, IntPtr native__this, long l, IntPtr native_timeUnit)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PendingResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var timeUnit = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.TimeUnit> (native_timeUnit, JniHandleOwnership.DoNotTransfer)!;
			// l is the timeout amount measured in timeUnit, so 500 with MILLISECONDS means a wait
			// of half a second under the Future get(long, TimeUnit) contract.
			return JNIEnv.ToLocalJniHandle (__this.Get (l, timeUnit));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PendingResult']/method[@name='get' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.util.concurrent.TimeUnit']]"
		[Register ("get", "(JLjava/util/concurrent/TimeUnit;)Ljava/lang/Object;", "GetGet_JLjava_util_concurrent_TimeUnit_Handler")]
		public virtual unsafe global::Java.Lang.Object? Get (long l, global::Java.Util.Concurrent.TimeUnit? timeUnit)
		{
			const string __id = "get.(JLjava/util/concurrent/TimeUnit;)Ljava/lang/Object;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				// The long is passed by value; only timeUnit needs a handle and a KeepAlive.
				__args [0] = new JniArgumentValue (l);
				__args [1] = new JniArgumentValue (timeUnit == null ? IntPtr.Zero : ((global::Java.Lang.Object) timeUnit).Handle);
				return global::Java.Lang.Object.GetObject<Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (timeUnit);
			}
		}
	}
}
