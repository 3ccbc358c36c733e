/*
 * Exposes the Java remote-data component to .NET through JNI. Each property or method packs its
 * arguments into JNI values, calls the same-named Java method through the shared _members table,
 * and wraps any Java object that comes back. Calls can also run the other way: for a managed
 * subclass that overrides a member, Java looks up the handler named in that member's Register
 * attribute and gets a cached delegate, whose n_ method finds the managed peer and calls the
 * virtual member. Local JNI references made for arguments are deleted in finally blocks, and
 * GC.KeepAlive keeps argument wrappers reachable until the Java call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;


namespace UrbanAirship.RemoteData {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']"
	[Register ("com/urbanairship/remotedata/RemoteData", DoNotGenerateAcw=true)]
	public partial class RemoteData : global::UrbanAirship.AirshipComponent {
		/// <summary>
		/// Holds this class's Java class reference and caches method IDs keyed by the
		/// "name.signature" strings used below. Every member calls through it, so each key must
		/// match the Java method's name and JNI signature exactly, or the lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/remotedata/RemoteData", typeof (RemoteData));

		/// <summary>
		/// Raw JNI handle of the Java class, read from _members; ThresholdClass returns it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the member table for this class instead of its own.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and .NET type this wrapper was
		/// written for, so the runtime can tell calls on managed subclasses apart from calls on
		/// this class itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RemoteData); }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer says whether the wrapper takes over the JNI
		/// reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer).
		/// </summary>
		protected RemoteData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for Java calls to getForegroundRefreshInterval; it is built on first
		/// request and reused afterwards.
		/// </summary>
		static Delegate cb_getForegroundRefreshInterval;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute, so the runtime asks for it when a managed
		/// subclass overrides ForegroundRefreshInterval; it wraps n_GetForegroundRefreshInterval
		/// for that purpose.
		/// </summary>
		static Delegate GetGetForegroundRefreshIntervalHandler ()
		{
			if (cb_getForegroundRefreshInterval == null)
				cb_getForegroundRefreshInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetForegroundRefreshInterval);
			return cb_getForegroundRefreshInterval;
		}

		/// <summary>
		/// Entry point from Java: finds the managed peer of native__this without taking ownership
		/// of the reference and reads its property, so a managed override answers the Java call.
		/// </summary>
		static long n_GetForegroundRefreshInterval (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ForegroundRefreshInterval;
		}
#pragma warning restore 0169

		static Delegate cb_setForegroundRefreshInterval_J;
#pragma warning disable 0169
		static Delegate GetSetForegroundRefreshInterval_JHandler ()
		{
			if (cb_setForegroundRefreshInterval_J == null)
				cb_setForegroundRefreshInterval_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetForegroundRefreshInterval_J);
			return cb_setForegroundRefreshInterval_J;
		}

		/// <summary>
		/// Same path as the getter, for setForegroundRefreshInterval: the Java long arrives as
		/// milliseconds and is assigned through the managed property, so an overridden setter runs.
		/// </summary>
		static void n_SetForegroundRefreshInterval_J (IntPtr jnienv, IntPtr native__this, long milliseconds)
		{
			global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ForegroundRefreshInterval = milliseconds;
		}
#pragma warning restore 0169

		/// <summary>
		/// Interval in milliseconds, as the Java setter's parameter name shows; both accessors
		/// invoke the Java methods virtually.
		/// </summary>
		public virtual unsafe long ForegroundRefreshInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='getForegroundRefreshInterval' and count(parameter)=0]"
			[Register ("getForegroundRefreshInterval", "()J", "GetGetForegroundRefreshIntervalHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt64Method ("getForegroundRefreshInterval.()J", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='setForegroundRefreshInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setForegroundRefreshInterval", "(J)V", "GetSetForegroundRefreshInterval_JHandler")]
			set {
				// One stack slot holds the long; no JNI reference is created, so nothing has to be
				// deleted afterwards.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setForegroundRefreshInterval.(J)V", this, __args);
			}
		}


		static Delegate cb_isLastMetadataCurrent;
#pragma warning disable 0169
		static Delegate GetIsLastMetadataCurrentHandler ()
		{
			if (cb_isLastMetadataCurrent == null)
				cb_isLastMetadataCurrent = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLastMetadataCurrent);
			return cb_isLastMetadataCurrent;
		}

		/// <summary>
		/// Lets a managed override of IsLastMetadataCurrent answer Java's isLastMetadataCurrent
		/// call.
		/// </summary>
		static bool n_IsLastMetadataCurrent (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsLastMetadataCurrent;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-only, since only a getter is registered; each read asks Java again and nothing is
		/// cached on the .NET side.
		/// </summary>
		public virtual unsafe bool IsLastMetadataCurrent {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='isLastMetadataCurrent' and count(parameter)=0]"
			[Register ("isLastMetadataCurrent", "()Z", "GetIsLastMetadataCurrentHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isLastMetadataCurrent.()Z", this, null);
			}
		}


		static Delegate cb_getLastMetadata;
#pragma warning disable 0169
		static Delegate GetGetLastMetadataHandler ()
		{
			if (cb_getLastMetadata == null)
				cb_getLastMetadata = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLastMetadata);
			return cb_getLastMetadata;
		}

		static IntPtr n_GetLastMetadata (IntPtr jnienv, IntPtr native__this)
		{
			// ToLocalJniHandle returns a new local reference to the JsonMap for Java to own; a
			// null property gives a null handle.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LastMetadata);
		}
#pragma warning restore 0169

		public virtual unsafe global::UrbanAirship.Json.JsonMap LastMetadata {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='getLastMetadata' and count(parameter)=0]"
			[Register ("getLastMetadata", "()Lcom/urbanairship/json/JsonMap;", "GetGetLastMetadataHandler")]
			get {
				// TransferLocalRef hands the local reference from the Java call to GetObject,
				// which releases it once it has found or made the JsonMap wrapper.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Json.JsonMap> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLastMetadata.()Lcom/urbanairship/json/JsonMap;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}


		static Delegate cb_isMetadataCurrent_Lcom_urbanairship_json_JsonMap_;
#pragma warning disable 0169
		static Delegate GetIsMetadataCurrent_Lcom_urbanairship_json_JsonMap_Handler ()
		{
			if (cb_isMetadataCurrent_Lcom_urbanairship_json_JsonMap_ == null)
				cb_isMetadataCurrent_Lcom_urbanairship_json_JsonMap_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsMetadataCurrent_Lcom_urbanairship_json_JsonMap_);
			return cb_isMetadataCurrent_Lcom_urbanairship_json_JsonMap_;
		}

		static bool n_IsMetadataCurrent_Lcom_urbanairship_json_JsonMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonMap)
		{
			// The receiver and the JsonMap argument are both looked up with DoNotTransfer, because
			// Java still owns those references during the callback.
			global::UrbanAirship.RemoteData.RemoteData __this = global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::UrbanAirship.Json.JsonMap jsonMap = global::Java.Lang.Object.GetObject<global::UrbanAirship.Json.JsonMap> (native_jsonMap, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.IsMetadataCurrent (jsonMap);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='isMetadataCurrent' and count(parameter)=1 and parameter[1][@type='com.urbanairship.json.JsonMap']]"
		[Register ("isMetadataCurrent", "(Lcom/urbanairship/json/JsonMap;)Z", "GetIsMetadataCurrent_Lcom_urbanairship_json_JsonMap_Handler")]
		public virtual unsafe bool IsMetadataCurrent (global::UrbanAirship.Json.JsonMap jsonMap)
		{
			// Lookup key in the form _members expects: the Java name, a dot, then the JNI
			// signature.
			const string __id = "isMetadataCurrent.(Lcom/urbanairship/json/JsonMap;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null jsonMap is passed to Java as a null reference rather than being rejected
				// here.
				__args [0] = new JniArgumentValue (jsonMap == null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonMap).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the jsonMap wrapper reachable until the Java call has returned, so its
				// finalizer cannot release the handle while Java still uses it.
				global::System.GC.KeepAlive (jsonMap);
			}
		}

		static Delegate cb_payloadsForType_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPayloadsForType_Ljava_lang_String_Handler ()
		{
			if (cb_payloadsForType_Ljava_lang_String_ == null)
				cb_payloadsForType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PayloadsForType_Ljava_lang_String_);
			return cb_payloadsForType_Ljava_lang_String_;
		}

		static IntPtr n_PayloadsForType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			global::UrbanAirship.RemoteData.RemoteData __this = global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a .NET string; the JNI reference stays with Java.
			string type = JNIEnv.GetString (native_type, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.PayloadsForType (type));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='payloadsForType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("payloadsForType", "(Ljava/lang/String;)Lcom/urbanairship/reactive/Observable;", "GetPayloadsForType_Ljava_lang_String_Handler")]
		public virtual unsafe global::UrbanAirship.Reactive.Observable PayloadsForType (string type)
		{
			const string __id = "payloadsForType.(Ljava/lang/String;)Lcom/urbanairship/reactive/Observable;";
			// NewString creates a local Java string owned by this method. The finally block
			// deletes it whether the call returns or throws, so repeated calls do not fill the JNI
			// local reference table.
			var native_type = JNIEnv.NewString (type);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_type);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned Observable's local reference is handed to the wrapper with
				// TransferLocalRef, as in LastMetadata.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Reactive.Observable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_type);
			}
		}

		static Delegate cb_payloadsForTypes_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPayloadsForTypes_arrayLjava_lang_String_Handler ()
		{
			if (cb_payloadsForTypes_arrayLjava_lang_String_ == null)
				cb_payloadsForTypes_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PayloadsForTypes_arrayLjava_lang_String_);
			return cb_payloadsForTypes_arrayLjava_lang_String_;
		}

		static IntPtr n_PayloadsForTypes_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_types)
		{
			global::UrbanAirship.RemoteData.RemoteData __this = global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the incoming Java String[] into a new managed array before calling the
			// override.
			string[] types = (string[]) JNIEnv.GetArray (native_types, JniHandleOwnership.DoNotTransfer, typeof (string));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.PayloadsForTypes (types));
			// Elements the managed override changed are copied back into the Java array so the
			// Java caller sees them; a null array skips this step.
			if (types != null)
				JNIEnv.CopyArray (types, native_types);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='payloadsForTypes' and count(parameter)=1 and parameter[1][@type='java.lang.String...']]"
		[Register ("payloadsForTypes", "([Ljava/lang/String;)Lcom/urbanairship/reactive/Observable;", "GetPayloadsForTypes_arrayLjava_lang_String_Handler")]
		public virtual unsafe global::UrbanAirship.Reactive.Observable PayloadsForTypes (params string[] types)
		{
			// Because of params, callers can list names directly: PayloadsForTypes("a", "b")
			// builds a two-element array, which becomes a Java String[] of length 2.
			const string __id = "payloadsForTypes.([Ljava/lang/String;)Lcom/urbanairship/reactive/Observable;";
			// NewArray copies the managed strings into a new local Java String[].
			var native_types = JNIEnv.NewArray (types);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_types);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Reactive.Observable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Elements Java changed during the call are copied back into types before the
				// local array is deleted; with a null types both steps are skipped.
				if (types != null) {
					JNIEnv.CopyArray (native_types, types);
					JNIEnv.DeleteLocalRef (native_types);
				}
				global::System.GC.KeepAlive (types);
			}
		}

		static Delegate cb_payloadsForTypes_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetPayloadsForTypes_Ljava_util_Collection_Handler ()
		{
			if (cb_payloadsForTypes_Ljava_util_Collection_ == null)
				cb_payloadsForTypes_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PayloadsForTypes_Ljava_util_Collection_);
			return cb_payloadsForTypes_Ljava_util_Collection_;
		}

		static IntPtr n_PayloadsForTypes_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_types)
		{
			global::UrbanAirship.RemoteData.RemoteData __this = global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Presents the Java Collection as an ICollection<string> without taking over its
			// reference.
			global::System.Collections.Generic.ICollection<string> types = global::Android.Runtime.JavaCollection<string>.FromJniHandle (native_types, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.PayloadsForTypes (types));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='payloadsForTypes' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;java.lang.String&gt;']]"
		[Register ("payloadsForTypes", "(Ljava/util/Collection;)Lcom/urbanairship/reactive/Observable;", "GetPayloadsForTypes_Ljava_util_Collection_Handler")]
		public virtual unsafe global::UrbanAirship.Reactive.Observable PayloadsForTypes (global::System.Collections.Generic.ICollection<string> types)
		{
			const string __id = "payloadsForTypes.(Ljava/util/Collection;)Lcom/urbanairship/reactive/Observable;";
			// A string[] argument binds to the params overload, because an exact array match beats
			// the conversion to ICollection<string>; other collections, such as a List<string>,
			// come here. The Java collection handle made here is deleted in the finally block.
			var native_types = global::Android.Runtime.JavaCollection<string>.ToLocalJniHandle (types);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_types);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Reactive.Observable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_types);
				global::System.GC.KeepAlive (types);
			}
		}

		static Delegate cb_refresh;
#pragma warning disable 0169
		static Delegate GetRefreshHandler ()
		{
			if (cb_refresh == null)
				cb_refresh = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Refresh);
			return cb_refresh;
		}

		/// <summary>
		/// Lets a managed override of Refresh run when Java calls refresh.
		/// </summary>
		static void n_Refresh (IntPtr jnienv, IntPtr native__this)
		{
			global::UrbanAirship.RemoteData.RemoteData __this = global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Refresh ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/method[@name='refresh' and count(parameter)=0]"
		[Register ("refresh", "()V", "GetRefreshHandler")]
		public virtual unsafe void Refresh ()
		{
			// No arguments and no local references, so the finally block has nothing to release.
			const string __id = "refresh.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteData']/constructor[@name='RemoteData' and count(parameter)=6 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.PreferenceDataStore'] and parameter[3][@type='com.urbanairship.AirshipConfigOptions'] and parameter[4][@type='com.urbanairship.app.ActivityMonitor'] and parameter[5][@type='com.urbanairship.push.PushManager'] and parameter[6][@type='com.urbanairship.locale.LocaleManager']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/AirshipConfigOptions;Lcom/urbanairship/app/ActivityMonitor;Lcom/urbanairship/push/PushManager;Lcom/urbanairship/locale/LocaleManager;)V", "")]
		public unsafe RemoteData (global::Android.Content.Context context, global::UrbanAirship.PreferenceDataStore preferenceDataStore, global::UrbanAirship.AirshipConfigOptions configOptions, global::UrbanAirship.App.IActivityMonitor activityMonitor, global::UrbanAirship.Push.PushManager pushManager, global::UrbanAirship.Locale.LocaleManager localeManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call leaves Handle at zero. A non-zero value means a Java object is already
			// bound to this instance, so no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				// Each argument becomes its JNI handle, or Java null. activityMonitor is typed as
				// an interface, so the cast needs the object to derive from Java.Lang.Object,
				// otherwise it throws InvalidCastException.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((preferenceDataStore == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceDataStore).Handle);
				__args [2] = new JniArgumentValue ((configOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) configOptions).Handle);
				__args [3] = new JniArgumentValue ((activityMonitor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityMonitor).Handle);
				__args [4] = new JniArgumentValue ((pushManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pushManager).Handle);
				__args [5] = new JniArgumentValue ((localeManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localeManager).Handle);
				// StartCreateInstance creates the Java object for the runtime type GetType(),
				// which may be a managed subclass. SetHandle binds this wrapper and takes over the
				// local reference before FinishCreateInstance completes the Java constructor, so
				// the pairing already exists during construction.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/AirshipConfigOptions;Lcom/urbanairship/app/ActivityMonitor;Lcom/urbanairship/push/PushManager;Lcom/urbanairship/locale/LocaleManager;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/AirshipConfigOptions;Lcom/urbanairship/app/ActivityMonitor;Lcom/urbanairship/push/PushManager;Lcom/urbanairship/locale/LocaleManager;)V", this, __args);
			} finally {
				// Keeps every argument wrapper reachable until construction has finished with
				// their handles.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (preferenceDataStore);
				global::System.GC.KeepAlive (configOptions);
				global::System.GC.KeepAlive (activityMonitor);
				global::System.GC.KeepAlive (pushManager);
				global::System.GC.KeepAlive (localeManager);
			}
		}

	}
}
