/*
 * Exposes a few Java classes from the com.urbanairship package to C# as managed peers that forward
 * each member to Java through JNI. Each class keeps one static JniPeerMembers table, keyed by its
 * Java class name, which resolves and caches field and method IDs from the "name.signature"
 * strings used in each member. Calls from C# pack their arguments into a stack array, invoke
 * through that table, and wrap any returned reference with GetObject. For the virtual members of
 * ApplicationMetrics and Autopilot, calls can also flow the other way. When a managed subclass
 * overrides such a member, Java reaches it through a lazily built delegate and a static n_ method
 * that finds the managed peer and calls the virtual member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipExecutors']"
	[global::Android.Runtime.Register ("com/urbanairship/AirshipExecutors", DoNotGenerateAcw=true)]
	public partial class AirshipExecutors : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipExecutors']/field[@name='THREAD_POOL_EXECUTOR']"
		[Register ("THREAD_POOL_EXECUTOR")]
		public static global::Java.Util.Concurrent.IExecutorService ThreadPoolExecutor {
			// Reads the static field again on every access and caches nothing. The field ID is
			// found from the "name.type-signature" key. TransferLocalRef lets the wrapper take
			// over the local reference the read returned, and a null field comes back as null.
			get { return global::Java.Lang.Object.GetObject<Java.Util.Concurrent.IExecutorService> (_members.StaticFields.GetObjectValue ("THREAD_POOL_EXECUTOR.Ljava/util/concurrent/ExecutorService;").Handle, JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// Handle of the Java class object, taken from the peer table. It is the same value
		/// ThresholdClass reports.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the runtime this class's own member table, so lookups for AirshipExecutors members
		/// resolve against its Java class and not the base class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and
		/// managed type this wrapper is bound to.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. The transfer argument
		/// says whether the wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected AirshipExecutors (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipExecutors']/constructor[@name='AirshipExecutors' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AirshipExecutors () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the runtime builds this object for a Java instance that
			// exists. In that case no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// StartCreateInstance uses GetType(), so for a managed subclass it allocates that
				// subclass's Java type and not AirshipExecutors. SetHandle must run before
				// FinishCreateInstance, which runs the ()V constructor on the object now bound to
				// this wrapper.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Takes ownership of the local reference, so the wrapper keeps its own reference
				// to the new object.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipExecutors']/method[@name='newSerialExecutor' and count(parameter)=0]"
		[Register ("newSerialExecutor", "()Ljava/util/concurrent/Executor;", "")]
		public static unsafe global::Java.Util.Concurrent.IExecutor NewSerialExecutor ()
		{
			// Key for the static method lookup: the Java method name, then its JNI signature,
			// which takes no parameters and returns Executor.
			const string __id = "newSerialExecutor.()Ljava/util/concurrent/Executor;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Each call invokes the Java method again and wraps whatever it returns. Nothing is
			// cached on the managed side.
			return global::Java.Lang.Object.GetObject<Java.Util.Concurrent.IExecutor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Shared by every member of the class. It is built once per type from the JNI class name
		/// and the managed type that class maps to.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/AirshipExecutors", typeof (AirshipExecutors));
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipLoopers']"
	[global::Android.Runtime.Register ("com/urbanairship/AirshipLoopers", DoNotGenerateAcw=true)]
	public partial class AirshipLoopers : global::Java.Lang.Object {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipLoopers']/method[@name='getBackgroundLooper' and count(parameter)=0]"
		public static unsafe global::Android.OS.Looper BackgroundLooper {
			// The Register attribute sits on the getter, so the Java name getBackgroundLooper maps
			// to this accessor and not to a method.
			[Register ("getBackgroundLooper", "()Landroid/os/Looper;", "")]
			get {
				const string __id = "getBackgroundLooper.()Landroid/os/Looper;";
			
				// Calls the static Java getter on every read. The returned local reference is
				// handed to the wrapper, and a null looper from Java comes back as null.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Looper> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Handle of the Java class object from this class's own peer table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example one returned from a Java call and
		/// typed as AirshipLoopers.
		/// </summary>
		protected AirshipLoopers (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipLoopers']/constructor[@name='AirshipLoopers' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AirshipLoopers () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips Java-side creation when the runtime has already bound this wrapper to an
			// existing Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// Creates the Java object for the runtime type, binds the handle, then runs the
				// ()V constructor, in that order.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Member table for com/urbanairship/AirshipLoopers, built once when the type is first
		/// used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/AirshipLoopers", typeof (AirshipLoopers));
	}
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='ApplicationMetrics']"
	[global::Android.Runtime.Register ("com/urbanairship/ApplicationMetrics", DoNotGenerateAcw=true)]
	public partial class ApplicationMetrics : global::UrbanAirship.AirshipComponent {
		/// <summary>
		/// Cached marshalling delegates, one per overridable getter. Each stays null until the
		/// runtime first asks for its handler, and is then reused.
		/// </summary>
		static Delegate? cb_getAppVersionUpdated;
		static Delegate? cb_getCurrentAppVersion;
		static Delegate? cb_getLastOpenTimeMillis;

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType record the Java class and managed type this wrapper was
		/// bound for. The InvokeVirtual calls compare the instance's runtime type with them and
		/// call non-virtually when they differ.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// ApplicationMetrics has no public constructor here, so managed instances only come from
		/// Java objects wrapped through this one.
		/// </summary>
		protected ApplicationMetrics (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Named by the third argument of the Register attribute on AppVersionUpdated. The runtime
		/// calls it when registering native methods for a managed subclass, and the delegate is
		/// built only on the first call.
		/// </summary>
		static Delegate GetGetAppVersionUpdatedHandler ()
		{
			// _JniMarshal_PP_Z matches the native shape: JNIEnv pointer, this pointer, boolean
			// result. CreateDelegate wraps the target so managed exceptions are handled before
			// control returns to Java.
			if (cb_getAppVersionUpdated == null)
				cb_getAppVersionUpdated = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetAppVersionUpdated);
			return cb_getAppVersionUpdated;
		}

		/// <summary>
		/// Entry point from Java. It resolves the managed peer for native__this with DoNotTransfer
		/// because the JNI caller owns that reference. It then reads the virtual property, so a
		/// subclass override supplies the answer.
		/// </summary>
		static bool n_GetAppVersionUpdated (IntPtr jnienv, IntPtr native__this)
		{
			global::UrbanAirship.ApplicationMetrics __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.ApplicationMetrics> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AppVersionUpdated;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='ApplicationMetrics']/method[@name='getAppVersionUpdated' and count(parameter)=0]"
		public unsafe virtual bool AppVersionUpdated {
			[Register ("getAppVersionUpdated", "()Z", "GetGetAppVersionUpdatedHandler")]
			get {
				const string __id = "getAppVersionUpdated.()Z";
			
				// Calls Java's getAppVersionUpdated. A managed override that calls base lands here
				// and reaches the Java implementation non-virtually, instead of re-entering
				// n_GetAppVersionUpdated.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetGetCurrentAppVersionHandler ()
		{
			if (cb_getCurrentAppVersion == null)
				cb_getCurrentAppVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetCurrentAppVersion);
			return cb_getCurrentAppVersion;
		}

		/// <summary>
		/// Java-side entry for getCurrentAppVersion on a managed subclass. It forwards to the
		/// virtual property below.
		/// </summary>
		static long n_GetCurrentAppVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::UrbanAirship.ApplicationMetrics __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.ApplicationMetrics> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CurrentAppVersion;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='ApplicationMetrics']/method[@name='getCurrentAppVersion' and count(parameter)=0]"
		public unsafe virtual long CurrentAppVersion {
			[Register ("getCurrentAppVersion", "()J", "GetGetCurrentAppVersionHandler")]
			get {
				const string __id = "getCurrentAppVersion.()J";
			
				// Example: a class M derives from ApplicationMetrics and overrides
				// CurrentAppVersion to return base.CurrentAppVersion. Java's getCurrentAppVersion
				// lands in n_GetCurrentAppVersion, which calls M.CurrentAppVersion. Because the
				// runtime type M differs from ThresholdType, this call is made non-virtually, so
				// it returns Java's value instead of looping.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate GetGetLastOpenTimeMillisHandler ()
		{
			if (cb_getLastOpenTimeMillis == null)
				cb_getLastOpenTimeMillis = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetLastOpenTimeMillis);
			return cb_getLastOpenTimeMillis;
		}

		static long n_GetLastOpenTimeMillis (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer without taking over the reference, then defers to the
			// possibly overridden LastOpenTimeMillis.
			global::UrbanAirship.ApplicationMetrics __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.ApplicationMetrics> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.LastOpenTimeMillis;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='ApplicationMetrics']/method[@name='getLastOpenTimeMillis' and count(parameter)=0]"
		public unsafe virtual long LastOpenTimeMillis {
			[Register ("getLastOpenTimeMillis", "()J", "GetGetLastOpenTimeMillisHandler")]
			get {
				const string __id = "getLastOpenTimeMillis.()J";
			
				// The value comes from Java as a 64-bit long and is returned unchanged, with no
				// conversion to a managed date or time type.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Member table for com/urbanairship/ApplicationMetrics. AirshipComponent's own table stays
		/// separate.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/ApplicationMetrics", typeof (ApplicationMetrics));
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']"
	[global::Android.Runtime.Register ("com/urbanairship/Autopilot", DoNotGenerateAcw=true)]
	public partial class Autopilot : global::Java.Lang.Object, global::UrbanAirship.UAirship.IOnReadyCallback {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/field[@name='AUTOPILOT_MANIFEST_KEY']"
		[Register ("AUTOPILOT_MANIFEST_KEY")]
		public const string AutopilotManifestKey = (string) "com.urbanairship.autopilot";

		/// <summary>
		/// Delegate caches for the four overridable Autopilot methods. Each is filled on first use
		/// by its matching Get...Handler method.
		/// </summary>
		static Delegate? cb_allowEarlyTakeOff_Landroid_content_Context_;
		static Delegate? cb_createAirshipConfigOptions_Landroid_content_Context_;
		#pragma warning disable 0169
		static Delegate? cb_isReady_Landroid_content_Context_;
		static Delegate? cb_onAirshipReady_Lcom_urbanairship_UAirship_;
		#pragma warning restore 0169

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an Autopilot object that already exists on the Java side, such as one the Java
		/// library created itself.
		/// </summary>
		protected Autopilot (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/constructor[@name='Autopilot' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Autopilot () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when the runtime is activating this peer for a Java object that
			// already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// GetType() lets a managed subclass of Autopilot get its own Java type, so
				// Java-side calls to its overrides can reach managed code.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Builds, once, the delegate Java uses to call a managed override of AllowEarlyTakeOff.
		/// </summary>
		static Delegate GetAllowEarlyTakeOff_Landroid_content_Context_Handler ()
		{
			if (cb_allowEarlyTakeOff_Landroid_content_Context_ == null)
				cb_allowEarlyTakeOff_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_AllowEarlyTakeOff_Landroid_content_Context_);
			return cb_allowEarlyTakeOff_Landroid_content_Context_;
		}

		static bool n_AllowEarlyTakeOff_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::UrbanAirship.Autopilot __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Autopilot> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Context argument is also wrapped with DoNotTransfer and may be null. In that
			// case the override receives null.
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			return __this.AllowEarlyTakeOff (context);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/method[@name='allowEarlyTakeOff' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("allowEarlyTakeOff", "(Landroid/content/Context;)Z", "GetAllowEarlyTakeOff_Landroid_content_Context_Handler")]
		public unsafe virtual bool AllowEarlyTakeOff (global::Android.Content.Context? context)
		{
			const string __id = "allowEarlyTakeOff.(Landroid/content/Context;)Z";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as a null reference (IntPtr.Zero). Otherwise
				// the wrapper's handle is passed.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the context wrapper reachable until the JNI call returns, so it cannot be
				// collected, and its handle released, while Java still uses it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/method[@name='automaticTakeOff' and count(parameter)=1 and parameter[1][@type='android.app.Application']]"
		[Register ("automaticTakeOff", "(Landroid/app/Application;)V", "")]
		public static unsafe void AutomaticTakeOff (global::Android.App.Application application)
		{
			// Two overloads share the Java name automaticTakeOff. The signature part of each key
			// selects the Application variant or the Context variant.
			const string __id = "automaticTakeOff.(Landroid/app/Application;)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((application == null) ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				// Static call with no instance. No handler is registered because a managed
				// subclass cannot override a static method.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (application);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/method[@name='automaticTakeOff' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("automaticTakeOff", "(Landroid/content/Context;)V", "")]
		public static unsafe void AutomaticTakeOff (global::Android.Content.Context context)
		{
			// Key for the Context overload. Passing an Application to the overload above calls the
			// other Java method.
			const string __id = "automaticTakeOff.(Landroid/content/Context;)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Builds, once, the delegate Java uses to call a managed override of
		/// CreateAirshipConfigOptions.
		/// </summary>
		static Delegate GetCreateAirshipConfigOptions_Landroid_content_Context_Handler ()
		{
			if (cb_createAirshipConfigOptions_Landroid_content_Context_ == null)
				cb_createAirshipConfigOptions_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_CreateAirshipConfigOptions_Landroid_content_Context_);
			return cb_createAirshipConfigOptions_Landroid_content_Context_;
		}

		static IntPtr n_CreateAirshipConfigOptions_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::UrbanAirship.Autopilot __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Autopilot> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			// Turns the managed result into a new JNI local reference that Java takes over. A null
			// result becomes IntPtr.Zero, which Java sees as null.
			return JNIEnv.ToLocalJniHandle (__this.CreateAirshipConfigOptions (context));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/method[@name='createAirshipConfigOptions' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("createAirshipConfigOptions", "(Landroid/content/Context;)Lcom/urbanairship/AirshipConfigOptions;", "GetCreateAirshipConfigOptions_Landroid_content_Context_Handler")]
		public unsafe virtual global::UrbanAirship.AirshipConfigOptions? CreateAirshipConfigOptions (global::Android.Content.Context? context)
		{
			const string __id = "createAirshipConfigOptions.(Landroid/content/Context;)Lcom/urbanairship/AirshipConfigOptions;";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The wrapper takes over the local reference returned by the call. A null Java
				// result gives null.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.AirshipConfigOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Handler for IsReady, cached in cb_isReady_Landroid_content_Context_ after the first
		/// request.
		/// </summary>
		static Delegate GetIsReady_Landroid_content_Context_Handler ()
		{
			if (cb_isReady_Landroid_content_Context_ == null)
				cb_isReady_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsReady_Landroid_content_Context_);
			return cb_isReady_Landroid_content_Context_;
		}

		static bool n_IsReady_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			global::UrbanAirship.Autopilot __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Autopilot> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Context? context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			// Returns whatever the virtual IsReady yields, so a managed override decides the
			// answer Java receives.
			return __this.IsReady (context);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/method[@name='isReady' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("isReady", "(Landroid/content/Context;)Z", "GetIsReady_Landroid_content_Context_Handler")]
		public unsafe virtual bool IsReady (global::Android.Content.Context? context)
		{
			const string __id = "isReady.(Landroid/content/Context;)Z";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Calls Java's isReady, non-virtually when reached through base from a managed
				// override.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Handler for OnAirshipReady, built on first request and reused afterwards.
		/// </summary>
		static Delegate GetOnAirshipReady_Lcom_urbanairship_UAirship_Handler ()
		{
			if (cb_onAirshipReady_Lcom_urbanairship_UAirship_ == null)
				cb_onAirshipReady_Lcom_urbanairship_UAirship_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAirshipReady_Lcom_urbanairship_UAirship_);
			return cb_onAirshipReady_Lcom_urbanairship_UAirship_;
		}

		/// <summary>
		/// Reached when Java calls onAirshipReady, the member Autopilot implements for
		/// UAirship.IOnReadyCallback. The airship reference is wrapped without taking ownership and
		/// passed to the virtual method.
		/// </summary>
		static void n_OnAirshipReady_Lcom_urbanairship_UAirship_ (IntPtr jnienv, IntPtr native__this, IntPtr native_airship)
		{
			global::UrbanAirship.Autopilot __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Autopilot> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::UrbanAirship.UAirship? airship = global::Java.Lang.Object.GetObject<global::UrbanAirship.UAirship> (native_airship, JniHandleOwnership.DoNotTransfer);
			__this.OnAirshipReady (airship);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='Autopilot']/method[@name='onAirshipReady' and count(parameter)=1 and parameter[1][@type='com.urbanairship.UAirship']]"
		[Register ("onAirshipReady", "(Lcom/urbanairship/UAirship;)V", "GetOnAirshipReady_Lcom_urbanairship_UAirship_Handler")]
		public unsafe virtual void OnAirshipReady (global::UrbanAirship.UAirship? airship)
		{
			const string __id = "onAirshipReady.(Lcom/urbanairship/UAirship;)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((airship == null) ? IntPtr.Zero : ((global::Java.Lang.Object) airship).Handle);
				// Void call on this instance. The airship wrapper is kept alive in finally until
				// the call returns.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (airship);
			}
		}
		/// <summary>
		/// Member table for com/urbanairship/Autopilot, used by every instance and static member
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/Autopilot", typeof (Autopilot));
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/urbanairship/BuildConfig", DoNotGenerateAcw=true)]
	public sealed partial class BuildConfig : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']/field[@name='AIRSHIP_VERSION']"
		[Register ("AIRSHIP_VERSION")]
		public const string AirshipVersion = (string) "14.1.3";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public const bool Debug = (bool) false;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = (string) "com.urbanairship";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']/field[@name='SDK_VERSION']"
		[Register ("SDK_VERSION")]
		public const string SdkVersion = (string) "!SDK-VERSION-STRING!:com.urbanairship.android:urbanairship-core:14.1.3";

		/// <summary>
		/// Handle of the Java class object for BuildConfig.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal rather than protected because the class is sealed and cannot be subclassed.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when the runtime is wrapping an existing Java BuildConfig object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// Creates the Java object, binds its handle to this wrapper, then runs the ()V
				// constructor.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
		/// <summary>
		/// Member table for com/urbanairship/BuildConfig. The constants above are compiled into
		/// callers and do not go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/BuildConfig", typeof (BuildConfig));
	}
}
