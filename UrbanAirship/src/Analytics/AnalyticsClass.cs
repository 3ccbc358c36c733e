/*
 * Exposes the Java analytics component to C# as a managed peer. Each property and method looks up
 * a Java method by name and JNI signature through the shared _members table, then invokes it on
 * the wrapped Java object, converting strings and objects to JNI handles and back. For calls in
 * the other direction, each Java method has a delegate that is built on first request (the cb_
 * fields, returned by the Get...Handler methods). Its n_ target finds the managed peer and calls
 * the virtual member, so a managed subclass's override runs when Java calls it. Three C# events
 * share one listener implementor registered through AddAnalyticsListener, and the Event event uses
 * a separate one registered through AddEventListener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Analytics {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']"
	[global::Android.Runtime.Register ("com/urbanairship/analytics/Analytics", DoNotGenerateAcw=true)]
	public partial class AnalyticsClass : global::UrbanAirship.AirshipComponent {
		/// <summary>
		/// Each Register attribute ties the constant to the Java static field of that name; the
		/// constants are plain compile-time strings, so reading them never crosses into Java.
		/// </summary>
		[Register ("EXTENSION_CORDOVA")]
		public const string ExtensionCordova = "cordova";

		[Register ("EXTENSION_FLUTTER")]
		public const string ExtensionFlutter = "flutter";

		[Register ("EXTENSION_REACT_NATIVE")]
		public const string ExtensionReactNative = "react-native";

		[Register ("EXTENSION_TITANIUM")]
		public const string ExtensionTitanium = "titanum";

		[Register ("EXTENSION_UNITY")]
		public const string ExtensionUnity = "unity";

		[Register ("EXTENSION_XAMARIN")]
		public const string ExtensionXamarin = "xamarin";

		/// <summary>
		/// JNI handle of the Java analytics class, taken from the shared peer-members table; the
		/// new modifier hides the base component's class_ref, so code in this class that uses the
		/// name gets this class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One table per type that resolves and caches Java method IDs keyed by "name.signature"
		/// strings such as the __id constants below. Every instance call in this class goes through
		/// it, so a mistyped signature string only surfaces when that member is first called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/Analytics", typeof (AnalyticsClass));

		/// <summary>
		/// Overriding JniPeerMembers makes the Java.Lang.Object machinery use this class's method
		/// table rather than the base component's.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the runtime which Java class and managed type this
		/// binding covers. Calls on an instance of a managed subclass can then be made against this
		/// class directly, without re-entering the subclass's override and looping.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this peer takes over javaReference (TransferLocalRef makes it release the caller's local
		/// reference after taking its own).
		/// </summary>
		protected AnalyticsClass (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Delegates handed to JNI when Java calls a member that a managed subclass overrides; each
		/// stays null until its Get...Handler method first runs, and it is reused from then on.
		/// </summary>
		static Delegate cb_getAssociatedIdentifiers;
		static Delegate cb_getConversionMetadata;
		static Delegate cb_setConversionMetadata_Ljava_lang_String_;
		static Delegate cb_getConversionSendId;
		static Delegate cb_setConversionSendId_Ljava_lang_String_;
		static Delegate cb_isEnabled;
		static Delegate cb_setEnabled_Z;
		static Delegate cb_isAppInForeground;
		static Delegate cb_getSessionId;
		static Delegate cb_addAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_;
		static Delegate cb_addEvent_Lcom_urbanairship_analytics_Event_;
		static Delegate cb_addEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_;
		static Delegate cb_addHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_;
		static Delegate cb_editAssociatedIdentifiers;
		static Delegate cb_registerSDKExtension_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_removeAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_;
		static Delegate cb_trackScreen_Ljava_lang_String_;
		static Delegate cb_uploadEvents;
#pragma warning disable 1591

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/constructor[@name='Analytics' and count(parameter)=5 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.PreferenceDataStore'] and parameter[3][@type='com.urbanairship.config.AirshipRuntimeConfig'] and parameter[4][@type='com.urbanairship.channel.AirshipChannel'] and parameter[5][@type='com.urbanairship.locale.LocaleManager']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/config/AirshipRuntimeConfig;Lcom/urbanairship/channel/AirshipChannel;Lcom/urbanairship/locale/LocaleManager;)V", "")]
		public unsafe AnalyticsClass (global::Android.Content.Context context, global::UrbanAirship.PreferenceDataStore dataStore, global::Com.Urbanairship.Config.AirshipRuntimeConfig runtimeConfig, global::UrbanAirship.Channel.AirshipChannel channel, global::UrbanAirship.Locale.LocaleManager localeManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means the Java object already exists and this managed peer is
			// being attached to it, so creating another Java instance would leave two objects for
			// one peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Null arguments are sent as a zero handle, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((dataStore == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dataStore).Handle);
				__args [2] = new JniArgumentValue ((runtimeConfig == null) ? IntPtr.Zero : ((global::Java.Lang.Object) runtimeConfig).Handle);
				__args [3] = new JniArgumentValue ((channel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) channel).Handle);
				__args [4] = new JniArgumentValue ((localeManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localeManager).Handle);
				// StartCreateInstance creates the Java object for the runtime type from GetType(),
				// so a managed subclass gets its own Java class. SetHandle makes this peer own
				// that local reference, and FinishCreateInstance completes any construction still
				// pending. Both calls must use the same signature and argument block.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/config/AirshipRuntimeConfig;Lcom/urbanairship/channel/AirshipChannel;Lcom/urbanairship/locale/LocaleManager;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/config/AirshipRuntimeConfig;Lcom/urbanairship/channel/AirshipChannel;Lcom/urbanairship/locale/LocaleManager;)V", this, __args);
			} finally {
				// KeepAlive keeps each argument reachable until the Java call has returned. Only
				// its raw handle was stored in __args, and a collected wrapper could release that
				// handle mid-call.
				GC.KeepAlive (context);
				GC.KeepAlive (dataStore);
				GC.KeepAlive (runtimeConfig);
				GC.KeepAlive (channel);
				GC.KeepAlive (localeManager);
			}
		}

		/// <summary>
		/// Returns the callback Java uses for getAssociatedIdentifiers, creating it on the first
		/// request; every Get...Handler below follows the same lazy pattern.
		/// </summary>
		static Delegate GetGetAssociatedIdentifiersHandler ()
		{
			// The check and assignment are not locked; two threads may each build a delegate, and
			// the later assignment is the one kept.
			if (cb_getAssociatedIdentifiers == null)
				cb_getAssociatedIdentifiers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAssociatedIdentifiers);
			return cb_getAssociatedIdentifiers;
		}

		/// <summary>
		/// Resolves the managed peer for the Java this pointer without taking ownership of it,
		/// reads the virtual property so an override is honored, and returns a new local reference
		/// that the Java caller owns.
		/// </summary>
		static IntPtr n_GetAssociatedIdentifiers (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AssociatedIdentifiers);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='getAssociatedIdentifiers' and count(parameter)=0]"
		public virtual unsafe global::UrbanAirship.Analytics.AssociatedIdentifiers? AssociatedIdentifiers {
			// Register maps this getter to the Java method and names the handler method that
			// supplies its callback delegate.
			[Register ("getAssociatedIdentifiers", "()Lcom/urbanairship/analytics/AssociatedIdentifiers;", "GetGetAssociatedIdentifiersHandler")]
			get {
				const string __id = "getAssociatedIdentifiers.()Lcom/urbanairship/analytics/AssociatedIdentifiers;";
				// A null argument block means the Java method takes no arguments; GetObject below
				// takes over the returned local reference and releases it, and a Java null becomes
				// a null result.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.AssociatedIdentifiers> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetConversionMetadataHandler ()
		{
			if (cb_getConversionMetadata == null)
				cb_getConversionMetadata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConversionMetadata);
			return cb_getConversionMetadata;
		}

		/// <summary>
		/// Callback for Java calls to getConversionMetadata: the managed string is returned as a
		/// new local Java string, or as a zero handle when it is null.
		/// </summary>
		static IntPtr n_GetConversionMetadata (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.ConversionMetadata);
		}

		static Delegate GetSetConversionMetadata_Ljava_lang_String_Handler ()
		{
			if (cb_setConversionMetadata_Ljava_lang_String_ == null)
				cb_setConversionMetadata_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetConversionMetadata_Ljava_lang_String_);
			return cb_setConversionMetadata_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for Java calls to setConversionMetadata: the Java string is copied and assigned
		/// through the virtual setter.
		/// </summary>
		static void n_SetConversionMetadata_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_metadata)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves the caller's string reference for Java to free; only the copied
			// text is kept.
			string? metadata = JNIEnv.GetString (native_metadata, JniHandleOwnership.DoNotTransfer);
			__this.ConversionMetadata = metadata;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='getConversionMetadata' and count(parameter)=0]"
		public virtual unsafe string? ConversionMetadata {
			[Register ("getConversionMetadata", "()Ljava/lang/String;", "GetGetConversionMetadataHandler")]
			get {
				const string __id = "getConversionMetadata.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString delete the returned local reference after
				// copying its text.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setConversionMetadata", "(Ljava/lang/String;)V", "GetSetConversionMetadata_Ljava_lang_String_Handler")]
			set {
				const string __id = "setConversionMetadata.(Ljava/lang/String;)V";
				// The local string reference is created before the call and deleted in finally, so
				// it is freed even when the Java method throws; a null value is sent as Java null.
				IntPtr native_metadata = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_metadata);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_metadata);
				}
			}
		}

		static Delegate GetGetConversionSendIdHandler ()
		{
			if (cb_getConversionSendId == null)
				cb_getConversionSendId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConversionSendId);
			return cb_getConversionSendId;
		}

		/// <summary>
		/// Same shape as the metadata getter callback: the managed value is returned as a new local
		/// string that the Java caller owns.
		/// </summary>
		static IntPtr n_GetConversionSendId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.ConversionSendId);
		}

		static Delegate GetSetConversionSendId_Ljava_lang_String_Handler ()
		{
			if (cb_setConversionSendId_Ljava_lang_String_ == null)
				cb_setConversionSendId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetConversionSendId_Ljava_lang_String_);
			return cb_setConversionSendId_Ljava_lang_String_;
		}

		/// <summary>
		/// Same shape as the metadata setter callback: the Java string is copied, then assigned
		/// through the virtual ConversionSendId setter.
		/// </summary>
		static void n_SetConversionSendId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sendId)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? sendId = JNIEnv.GetString (native_sendId, JniHandleOwnership.DoNotTransfer);
			__this.ConversionSendId = sendId;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='getConversionSendId' and count(parameter)=0]"
		public virtual unsafe string? ConversionSendId {
			[Register ("getConversionSendId", "()Ljava/lang/String;", "GetGetConversionSendIdHandler")]
			get {
				const string __id = "getConversionSendId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setConversionSendId", "(Ljava/lang/String;)V", "GetSetConversionSendId_Ljava_lang_String_Handler")]
			set {
				const string __id = "setConversionSendId.(Ljava/lang/String;)V";
				// A null send id is sent as Java null; the local reference is deleted in finally
				// after the call.
				IntPtr native_sendId = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_sendId);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_sendId);
				}
			}
		}

		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEnabled);
			return cb_isEnabled;
		}

		/// <summary>
		/// Booleans cross JNI by value, so the callback returns the property directly with no
		/// reference to manage.
		/// </summary>
		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Enabled;
		}

		static Delegate GetSetEnabled_ZHandler ()
		{
			if (cb_setEnabled_Z == null)
				cb_setEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetEnabled_Z);
			return cb_setEnabled_Z;
		}

		static void n_SetEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Enabled = enabled;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='isEnabled' and count(parameter)=0]"
		public virtual unsafe bool Enabled {
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler")]
			get {
				const string __id = "isEnabled.()Z";
				// The boolean result comes back directly, with nothing to release, unlike the
				// string and object getters.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setEnabled", "(Z)V", "GetSetEnabled_ZHandler")]
			set {
				const string __id = "setEnabled.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// No reference is created for a bool argument, so this setter needs no try/finally
				// cleanup.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetIsAppInForegroundHandler ()
		{
			if (cb_isAppInForeground == null)
				cb_isAppInForeground = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsAppInForeground);
			return cb_isAppInForeground;
		}

		static bool n_IsAppInForeground (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsAppInForeground;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='isAppInForeground' and count(parameter)=0]"
		public virtual unsafe bool IsAppInForeground {
			// Only the Java getter is bound, so this property has no setter and no setter
			// callback.
			[Register ("isAppInForeground", "()Z", "GetIsAppInForegroundHandler")]
			get {
				const string __id = "isAppInForeground.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		static Delegate GetGetSessionIdHandler ()
		{
			if (cb_getSessionId == null)
				cb_getSessionId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSessionId);
			return cb_getSessionId;
		}

		/// <summary>
		/// Returns the session id to Java as a new local string; a null id becomes Java null.
		/// </summary>
		static IntPtr n_GetSessionId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.SessionId);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='getSessionId' and count(parameter)=0]"
		public virtual unsafe string? SessionId {
			[Register ("getSessionId", "()Ljava/lang/String;", "GetGetSessionIdHandler")]
			get {
				const string __id = "getSessionId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback lookup for Java calls to addAnalyticsListener on a managed subclass.
		/// </summary>
		static Delegate GetAddAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_Handler ()
		{
			if (cb_addAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_ == null)
				cb_addAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_);
			return cb_addAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_;
		}

		static void n_AddAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_analyticsListener)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A Java null listener arrives as null despite the non-nullable parameter; the ! only
			// silences the nullable warning.
			var analyticsListener = Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.IAnalyticsListener> (native_analyticsListener, JniHandleOwnership.DoNotTransfer);
			__this.AddAnalyticsListener (analyticsListener!);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='addAnalyticsListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.analytics.AnalyticsListener']]"
		[Register ("addAnalyticsListener", "(Lcom/urbanairship/analytics/AnalyticsListener;)V", "GetAddAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_Handler")]
		public virtual unsafe void AddAnalyticsListener (global::UrbanAirship.Analytics.IAnalyticsListener analyticsListener)
		{
			const string __id = "addAnalyticsListener.(Lcom/urbanairship/analytics/AnalyticsListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast assumes the listener is a Java.Lang.Object; its Handle is what Java
				// receives, and a null listener becomes Java null.
				__args [0] = new JniArgumentValue ((analyticsListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) analyticsListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (analyticsListener);
			}
		}

		static Delegate GetAddEvent_Lcom_urbanairship_analytics_Event_Handler ()
		{
			if (cb_addEvent_Lcom_urbanairship_analytics_Event_ == null)
				cb_addEvent_Lcom_urbanairship_analytics_Event_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddEvent_Lcom_urbanairship_analytics_Event_);
			return cb_addEvent_Lcom_urbanairship_analytics_Event_;
		}

		static void n_AddEvent_Lcom_urbanairship_analytics_Event_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var e = Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.Event> (native_e, JniHandleOwnership.DoNotTransfer);
			// A Java null event is passed through as null; the ! does not check it.
			__this.AddEvent (e!);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='addEvent' and count(parameter)=1 and parameter[1][@type='com.urbanairship.analytics.Event']]"
		[Register ("addEvent", "(Lcom/urbanairship/analytics/Event;)V", "GetAddEvent_Lcom_urbanairship_analytics_Event_Handler")]
		public virtual unsafe void AddEvent (global::UrbanAirship.Analytics.Event e)
		{
			const string __id = "addEvent.(Lcom/urbanairship/analytics/Event;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				// The event's own Java handle is passed; no new reference is made, so only
				// KeepAlive is needed in finally.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (e);
			}
		}

		/// <summary>
		/// Callback lookup for Java calls to addEventListener, resolving the listener through the
		/// IEventListener interface.
		/// </summary>
		static Delegate GetAddEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_Handler ()
		{
			if (cb_addEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_ == null)
				cb_addEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_);
			return cb_addEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_;
		}

		static void n_AddEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventListener)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var eventListener = Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.AnalyticsClass.IEventListener> (native_eventListener, JniHandleOwnership.DoNotTransfer);
			__this.AddEventListener (eventListener!);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='addEventListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.analytics.Analytics.EventListener']]"
		[Register ("addEventListener", "(Lcom/urbanairship/analytics/Analytics$EventListener;)V", "GetAddEventListener_Lcom_urbanairship_analytics_Analytics_EventListener_Handler")]
		public virtual unsafe void AddEventListener (global::UrbanAirship.Analytics.AnalyticsClass.IEventListener eventListener)
		{
			const string __id = "addEventListener.(Lcom/urbanairship/analytics/Analytics$EventListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The listener is sent by its Java handle; AnalyticsClass.Event passes its own
				// implementor here when the first handler is attached.
				__args [0] = new JniArgumentValue ((eventListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (eventListener);
			}
		}

		/// <summary>
		/// Callback lookup for Java calls to addHeaderDelegate on a managed subclass.
		/// </summary>
		static Delegate GetAddHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_Handler ()
		{
			if (cb_addHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_ == null)
				cb_addHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_);
			return cb_addHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_;
		}

		static void n_AddHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_headerDelegate)
		{
			// A Java object that implements only the Java interface is wrapped through the
			// interface's invoker, so AddHeaderDelegate receives a managed object either way.
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var headerDelegate = Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.AnalyticsClass.IAnalyticsHeaderDelegate> (native_headerDelegate, JniHandleOwnership.DoNotTransfer);
			__this.AddHeaderDelegate (headerDelegate!);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='addHeaderDelegate' and count(parameter)=1 and parameter[1][@type='com.urbanairship.analytics.Analytics.AnalyticsHeaderDelegate']]"
		[Register ("addHeaderDelegate", "(Lcom/urbanairship/analytics/Analytics$AnalyticsHeaderDelegate;)V", "GetAddHeaderDelegate_Lcom_urbanairship_analytics_Analytics_AnalyticsHeaderDelegate_Handler")]
		public virtual unsafe void AddHeaderDelegate (global::UrbanAirship.Analytics.AnalyticsClass.IAnalyticsHeaderDelegate headerDelegate)
		{
			const string __id = "addHeaderDelegate.(Lcom/urbanairship/analytics/Analytics$AnalyticsHeaderDelegate;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The delegate is sent by handle; KeepAlive in finally keeps its wrapper alive
				// until the call returns.
				__args [0] = new JniArgumentValue ((headerDelegate == null) ? IntPtr.Zero : ((global::Java.Lang.Object) headerDelegate).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (headerDelegate);
			}
		}

		static Delegate GetEditAssociatedIdentifiersHandler ()
		{
			if (cb_editAssociatedIdentifiers == null)
				cb_editAssociatedIdentifiers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_EditAssociatedIdentifiers);
			return cb_editAssociatedIdentifiers;
		}

		static IntPtr n_EditAssociatedIdentifiers (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The editor returned by the virtual method goes back to Java as a new local
			// reference; this class keeps no copy.
			return JNIEnv.ToLocalJniHandle (__this.EditAssociatedIdentifiers ());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='editAssociatedIdentifiers' and count(parameter)=0]"
		[Register ("editAssociatedIdentifiers", "()Lcom/urbanairship/analytics/AssociatedIdentifiers$Editor;", "GetEditAssociatedIdentifiersHandler")]
		public virtual unsafe global::UrbanAirship.Analytics.AssociatedIdentifiers.Editor EditAssociatedIdentifiers ()
		{
			const string __id = "editAssociatedIdentifiers.()Lcom/urbanairship/analytics/AssociatedIdentifiers$Editor;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The ! asserts a non-null editor; if Java returned null, callers still receive null.
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.AssociatedIdentifiers.Editor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate GetRegisterSDKExtension_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_registerSDKExtension_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_registerSDKExtension_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_RegisterSDKExtension_Ljava_lang_String_Ljava_lang_String_);
			return cb_registerSDKExtension_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_RegisterSDKExtension_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_extension, IntPtr native_version)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? extension = JNIEnv.GetString (native_extension, JniHandleOwnership.DoNotTransfer);
			string? version = JNIEnv.GetString (native_version, JniHandleOwnership.DoNotTransfer);
			// Both strings are copied; Java nulls arrive as null in the non-nullable parameters.
			__this.RegisterSDKExtension (extension!, version!);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='registerSDKExtension' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("registerSDKExtension", "(Ljava/lang/String;Ljava/lang/String;)V", "GetRegisterSDKExtension_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void RegisterSDKExtension (string extension, string version)
		{
			const string __id = "registerSDKExtension.(Ljava/lang/String;Ljava/lang/String;)V";
			// Both strings become local references that the finally block deletes after the Java
			// call, whether or not it throws.
			IntPtr native_extension = JNIEnv.NewString (extension);
			IntPtr native_version = JNIEnv.NewString (version);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_extension);
				__args [1] = new JniArgumentValue (native_version);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_extension);
				JNIEnv.DeleteLocalRef (native_version);
			}
		}

		/// <summary>
		/// Callback lookup for Java calls to removeAnalyticsListener; the removal events below also
		/// reach Java through RemoveAnalyticsListener.
		/// </summary>
		static Delegate GetRemoveAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_Handler ()
		{
			if (cb_removeAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_ == null)
				cb_removeAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_);
			return cb_removeAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_;
		}

		static void n_RemoveAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_analyticsListener)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var analyticsListener = Java.Lang.Object.GetObject<global::UrbanAirship.Analytics.IAnalyticsListener> (native_analyticsListener, JniHandleOwnership.DoNotTransfer);
			__this.RemoveAnalyticsListener (analyticsListener!);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='removeAnalyticsListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.analytics.AnalyticsListener']]"
		[Register ("removeAnalyticsListener", "(Lcom/urbanairship/analytics/AnalyticsListener;)V", "GetRemoveAnalyticsListener_Lcom_urbanairship_analytics_AnalyticsListener_Handler")]
		public virtual unsafe void RemoveAnalyticsListener (global::UrbanAirship.Analytics.IAnalyticsListener analyticsListener)
		{
			// The listener is matched on the Java side by the handle sent here.
			const string __id = "removeAnalyticsListener.(Lcom/urbanairship/analytics/AnalyticsListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((analyticsListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) analyticsListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (analyticsListener);
			}
		}

		static Delegate GetTrackScreen_Ljava_lang_String_Handler ()
		{
			if (cb_trackScreen_Ljava_lang_String_ == null)
				cb_trackScreen_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_TrackScreen_Ljava_lang_String_);
			return cb_trackScreen_Ljava_lang_String_;
		}

		static void n_TrackScreen_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_screen)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? screen = JNIEnv.GetString (native_screen, JniHandleOwnership.DoNotTransfer);
			// Unlike the other string callbacks, screen is declared nullable, so a Java null is an
			// expected value here.
			__this.TrackScreen (screen);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='trackScreen' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("trackScreen", "(Ljava/lang/String;)V", "GetTrackScreen_Ljava_lang_String_Handler")]
		public virtual unsafe void TrackScreen (string? screen)
		{
			const string __id = "trackScreen.(Ljava/lang/String;)V";
			// A null screen is sent as Java null; the local reference is deleted in finally.
			IntPtr native_screen = JNIEnv.NewString (screen);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_screen);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_screen);
			}
		}

		static Delegate GetUploadEventsHandler ()
		{
			if (cb_uploadEvents == null)
				cb_uploadEvents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UploadEvents);
			return cb_uploadEvents;
		}

		static void n_UploadEvents (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<AnalyticsClass> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Runs the virtual UploadEvents, so a managed override handles calls coming from Java.
			__this.UploadEvents ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/method[@name='uploadEvents' and count(parameter)=0]"
		[Register ("uploadEvents", "()V", "GetUploadEventsHandler")]
		public virtual unsafe void UploadEvents ()
		{
			const string __id = "uploadEvents.()V";
			// No arguments and no result, so nothing needs to be released.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

#pragma warning restore 1591

		/// <summary>
		/// Weak handle to the one listener implementor shared by CustomEventAdded, RegionEventAdded
		/// and ScreenTracked; the first subscription creates and registers it, and later ones reuse
		/// it while it is still alive.
		/// </summary>
		WeakReference? weak_implementor_AddAnalyticsListener;

		public event EventHandler<CustomEventAddedEventArgs> CustomEventAdded {
			add {
				// EventHelper reuses the implementor held by the weak reference, or creates one
				// with __CreateIAnalyticsListenerImplementor and passes it to
				// AddAnalyticsListener. It then attaches value to the custom-event handler field.
				global::Java.Interop.EventHelper.AddEventHandler<UrbanAirship.Analytics.IAnalyticsListener, UrbanAirship.Analytics.IAnalyticsListenerImplementor>(
						ref weak_implementor_AddAnalyticsListener,
						__CreateIAnalyticsListenerImplementor,
						AddAnalyticsListener,
						__h => __h.OnCustomEventAddedHandler += value);
			}
			remove {
				// Detaches value. When __IsEmpty reports that the shared implementor has no
				// handlers left, the implementor is passed to RemoveAnalyticsListener and the weak
				// reference is dropped.
				global::Java.Interop.EventHelper.RemoveEventHandler<UrbanAirship.Analytics.IAnalyticsListener, UrbanAirship.Analytics.IAnalyticsListenerImplementor>(
						ref weak_implementor_AddAnalyticsListener,
						UrbanAirship.Analytics.IAnalyticsListenerImplementor.__IsEmpty,
						__v => RemoveAnalyticsListener (__v),
						__h => __h.OnCustomEventAddedHandler -= value);
			}
		}

		public event EventHandler<RegionEventAddedEventArgs> RegionEventAdded {
			add {
				// Shares the implementor with CustomEventAdded; only the region handler field is
				// changed.
				global::Java.Interop.EventHelper.AddEventHandler<UrbanAirship.Analytics.IAnalyticsListener, UrbanAirship.Analytics.IAnalyticsListenerImplementor>(
						ref weak_implementor_AddAnalyticsListener,
						__CreateIAnalyticsListenerImplementor,
						AddAnalyticsListener,
						__h => __h.OnRegionEventAddedHandler += value);
			}
			remove {
				// Removing the last region handler unregisters the listener only if the other two
				// events have none left either, as decided by __IsEmpty.
				global::Java.Interop.EventHelper.RemoveEventHandler<UrbanAirship.Analytics.IAnalyticsListener, UrbanAirship.Analytics.IAnalyticsListenerImplementor>(
						ref weak_implementor_AddAnalyticsListener,
						UrbanAirship.Analytics.IAnalyticsListenerImplementor.__IsEmpty,
						__v => RemoveAnalyticsListener (__v),
						__h => __h.OnRegionEventAddedHandler -= value);
			}
		}

		public event EventHandler<ScreenTrackedEventArgs> ScreenTracked {
			add {
				// Shares the implementor with the other two events; only the screen handler field
				// is changed.
				global::Java.Interop.EventHelper.AddEventHandler<UrbanAirship.Analytics.IAnalyticsListener, UrbanAirship.Analytics.IAnalyticsListenerImplementor>(
						ref weak_implementor_AddAnalyticsListener,
						__CreateIAnalyticsListenerImplementor,
						AddAnalyticsListener,
						__h => __h.OnScreenTrackedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<UrbanAirship.Analytics.IAnalyticsListener, UrbanAirship.Analytics.IAnalyticsListenerImplementor>(
						ref weak_implementor_AddAnalyticsListener,
						UrbanAirship.Analytics.IAnalyticsListenerImplementor.__IsEmpty,
						__v => RemoveAnalyticsListener (__v),
						__h => __h.OnScreenTrackedHandler -= value);
			}
		}

		UrbanAirship.Analytics.IAnalyticsListenerImplementor __CreateIAnalyticsListenerImplementor ()
		{
			// The implementor is constructed with this analytics object.
			return new global::UrbanAirship.Analytics.IAnalyticsListenerImplementor (this);
		}

		/// <summary>
		/// Separate weak handle for the implementor registered through AddEventListener for the
		/// Event event.
		/// </summary>
		WeakReference? weak_implementor_AddEventListener;

		public event EventHandler<EventEventArgs> Event {
			add {
				// The first handler creates the implementor and registers it through
				// AddEventListener; later handlers are added to its Handler delegate.
				global::Java.Interop.EventHelper.AddEventHandler<global::UrbanAirship.Analytics.AnalyticsClass.IEventListener, global::UrbanAirship.Analytics.AnalyticsClass.IEventListenerImplementor>(
						ref weak_implementor_AddEventListener,
						__CreateIEventListenerImplementor,
						AddEventListener,
						__h => __h.Handler += value);
			}
			remove {
				// Detaches value from Handler; if that leaves the implementor empty, the
				// unregister lambda runs and throws NotSupportedException instead of removing the
				// listener from Java.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::UrbanAirship.Analytics.AnalyticsClass.IEventListener, global::UrbanAirship.Analytics.AnalyticsClass.IEventListenerImplementor>(
						ref weak_implementor_AddEventListener,
						global::UrbanAirship.Analytics.AnalyticsClass.IEventListenerImplementor.__IsEmpty,
						__v => throw new NotSupportedException ("Cannot unregister from UrbanAirship.Analytics.AnalyticsClass.IEventListener.AddEventListener"),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Creates the Java-backed implementor with this object as its sender.
		/// </summary>
		global::UrbanAirship.Analytics.AnalyticsClass.IEventListenerImplementor __CreateIEventListenerImplementor ()
		{
			return new global::UrbanAirship.Analytics.AnalyticsClass.IEventListenerImplementor (this);
		}
	}
}
