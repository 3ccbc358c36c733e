/*
 * Wraps a Java named-user component as a managed peer. Each property and method packs its
 * arguments into JNI values, calls the matching Java method through the shared _members table, and
 * turns the returned local reference into a managed string, list or wrapper. Each bound Java
 * method also has a static handler that lazily builds and caches a delegate to an n_ callback;
 * through it, Java calls reach managed overrides, because the callback finds the managed peer for
 * the Java this and calls the managed virtual. The Attribute and TagGroup events are built on
 * AddAttributeListener and AddTagGroupListener, and each event shares one weakly held implementor.
 * A Java object must be bound to the handle by one of the constructors before any member can call
 * into Java.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;
using Com.Urbanairship.Config;
namespace UrbanAirship.Channel {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/NamedUser", DoNotGenerateAcw=true)]
	public class NamedUser : AirshipComponent {
	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='getId' and count(parameter)=0]"
	public virtual unsafe global::System.String? Id
	{
		[Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
		get {
			// The id joins the Java method name to its JNI signature, and _members uses it to look
			// up the method to invoke.
			const string __id = "getId.()Ljava/lang/String;";
			// A null argument pointer suits the zero-argument getter. The result is a local
			// reference that has to be released.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef lets GetString free the local reference after reading the
			// characters. A null Java string comes back as null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[Register ("setId", "(Ljava/lang/String;)V", "GetSetId_Ljava_lang_String_Handler")]
		set {
			// NewString creates a Java string as a local reference, and the finally below must
			// free it whether or not setId throws.
			var native_namedUserId = JNIEnv.NewString (value);
			const string __id = "setId.(Ljava/lang/String;)V";
			try {
				// The single string argument sits in one stack slot, so no heap array is allocated
				// per call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_namedUserId);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The string reference is released even when the Java call throws, so repeated
				// assignments do not pile up local references.
				JNIEnv.DeleteLocalRef (native_namedUserId);
			}
		}
	}

	/// <summary>
	/// Caches the getId callback delegate. It stays null until the runtime first asks for the
	/// handler.
	/// </summary>
	static Delegate? cb_getId;
#pragma warning disable 0169
	/// <summary>
	/// The Register attribute on the getter names this handler. The first call builds the delegate
	/// and later calls return the cached one.
	/// </summary>
	static Delegate GetGetIdHandler ()
	{
		if (cb_getId == null)
			cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetId);
		return cb_getId;
	}

	/// <summary>
	/// Java calls this when a managed subclass overrides Id. The Java this reference belongs to the
	/// JNI call, so it is looked up with DoNotTransfer and not released here.
	/// </summary>
	static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Reads the managed Id, which may be an override, and hands Java a new local string
		// reference. A null Id gives a null reference.
		return JNIEnv.NewString (__this.Id);
	}
#pragma warning restore 0169

	/// <summary>
	/// Uses the same lazy, cached-delegate pattern as the getId handler, but for the setter.
	/// </summary>
	static Delegate? cb_setId_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetId_Ljava_lang_String_Handler ()
	{
		if (cb_setId_Ljava_lang_String_ == null)
			cb_setId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetId_Ljava_lang_String_);
		return cb_setId_Ljava_lang_String_;
	}

	/// <summary>
	/// The incoming string is converted with DoNotTransfer because Java still owns
	/// native_namedUserId. The value is then assigned through the managed property so any
	/// overriding setter runs.
	/// </summary>
	static void n_SetId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_namedUserId)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var namedUserId = JNIEnv.GetString (native_namedUserId, JniHandleOwnership.DoNotTransfer);
		__this.Id = namedUserId;
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='getPendingAttributeUpdates' and count(parameter)=0]"
	public virtual unsafe global::System.Collections.Generic.IList<global::UrbanAirship.Channel.AttributeMutation>? PendingAttributeUpdates {
		[Register ("getPendingAttributeUpdates", "()Ljava/util/List;", "GetGetPendingAttributeUpdatesHandler")]
		get {
			const string __id = "getPendingAttributeUpdates.()Ljava/util/List;";
			// Calls getPendingAttributeUpdates with no arguments and receives a local reference to
			// a java.util.List.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// FromJniHandle takes over that local reference and presents the Java list as an IList
			// of AttributeMutation. A null reference gives null.
			return global::Android.Runtime.JavaList<global::UrbanAirship.Channel.AttributeMutation>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	/// Caches the delegate for the getPendingAttributeUpdates callback.
	/// </summary>
	static Delegate? cb_getPendingAttributeUpdates;
#pragma warning disable 0169
	static Delegate GetGetPendingAttributeUpdatesHandler ()
	{
		if (cb_getPendingAttributeUpdates == null)
			cb_getPendingAttributeUpdates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPendingAttributeUpdates);
		return cb_getPendingAttributeUpdates;
	}

	/// <summary>
	/// For a managed override, ToLocalJniHandle turns the managed list into a Java List reference
	/// that Java receives as the return value.
	/// </summary>
	static IntPtr n_GetPendingAttributeUpdates (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return global::Android.Runtime.JavaList<global::UrbanAirship.Channel.AttributeMutation>.ToLocalJniHandle (__this.PendingAttributeUpdates);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='getPendingTagUpdates' and count(parameter)=0]"
	public virtual unsafe global::System.Collections.Generic.IList<global::UrbanAirship.Channel.TagGroupsMutation>? PendingTagUpdates {
		[Register ("getPendingTagUpdates", "()Ljava/util/List;", "GetGetPendingTagUpdatesHandler")]
		get {
			const string __id = "getPendingTagUpdates.()Ljava/util/List;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Follows the same path as PendingAttributeUpdates, with elements typed as
			// TagGroupsMutation.
			return global::Android.Runtime.JavaList<global::UrbanAirship.Channel.TagGroupsMutation>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	static Delegate? cb_getPendingTagUpdates;
#pragma warning disable 0169
	static Delegate GetGetPendingTagUpdatesHandler ()
	{
		if (cb_getPendingTagUpdates == null)
			cb_getPendingTagUpdates = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPendingTagUpdates);
		return cb_getPendingTagUpdates;
	}

	/// <summary>
	/// Sends an overriding PendingTagUpdates back to Java as a local List reference.
	/// </summary>
	static IntPtr n_GetPendingTagUpdates (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return global::Android.Runtime.JavaList<global::UrbanAirship.Channel.TagGroupsMutation>.ToLocalJniHandle (__this.PendingTagUpdates);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='addAttributeListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.channel.AttributeListener']]"
	[Register ("addAttributeListener", "(Lcom/urbanairship/channel/AttributeListener;)V", "GetAddAttributeListener_Lcom_urbanairship_channel_AttributeListener_Handler")]
	public virtual unsafe void AddAttributeListener (global::UrbanAirship.Channel.IAttributeListener? listener)
	{
		const string __id = "addAttributeListener.(Lcom/urbanairship/channel/AttributeListener;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A non-null listener must derive from Java.Lang.Object, or the cast throws
			// InvalidCastException. A null listener is passed as a null reference.
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// KeepAlive keeps the listener reachable until addAttributeListener returns, so its
			// peer is not collected while Java holds only the raw handle.
			global::System.GC.KeepAlive (listener);
		}
	}

	static Delegate? cb_addAttributeListener_Lcom_urbanairship_channel_AttributeListener_;
#pragma warning disable 0169
	static Delegate GetAddAttributeListener_Lcom_urbanairship_channel_AttributeListener_Handler ()
	{
		if (cb_addAttributeListener_Lcom_urbanairship_channel_AttributeListener_ == null)
			cb_addAttributeListener_Lcom_urbanairship_channel_AttributeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddAttributeListener_Lcom_urbanairship_channel_AttributeListener_);
		return cb_addAttributeListener_Lcom_urbanairship_channel_AttributeListener_;
	}

	/// <summary>
	/// When a Java caller reaches an overriding managed class, GetObject finds or creates the
	/// managed peer for the listener. The call then goes through the virtual AddAttributeListener.
	/// </summary>
	static void n_AddAttributeListener_Lcom_urbanairship_channel_AttributeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var listener = global::Java.Lang.Object.GetObject<UrbanAirship.Channel.IAttributeListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.AddAttributeListener (listener);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='addTagGroupListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.channel.TagGroupListener']]"
	[Register ("addTagGroupListener", "(Lcom/urbanairship/channel/TagGroupListener;)V", "GetAddTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_Handler")]
	public virtual unsafe void AddTagGroupListener (global::UrbanAirship.Channel.ITagGroupListener? listener)
	{
		const string __id = "addTagGroupListener.(Lcom/urbanairship/channel/TagGroupListener;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Uses the same rule as AddAttributeListener: the listener must be a Java.Lang.Object
			// peer or null.
			__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Keeps the tag group listener alive for the duration of the Java call.
			global::System.GC.KeepAlive (listener);
		}
	}

	static Delegate? cb_addTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_;
#pragma warning disable 0169
	static Delegate GetAddTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_Handler ()
	{
		if (cb_addTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_ == null)
			cb_addTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_);
		return cb_addTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_;
	}

	/// <summary>
	/// Routes Java's addTagGroupListener to the managed virtual after wrapping the listener handle
	/// without taking ownership.
	/// </summary>
	static void n_AddTagGroupListener_Lcom_urbanairship_channel_TagGroupListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var listener = global::Java.Lang.Object.GetObject<UrbanAirship.Channel.ITagGroupListener> (native_listener, JniHandleOwnership.DoNotTransfer);
		__this.AddTagGroupListener (listener);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='editAttributes' and count(parameter)=0]"
	[Register ("editAttributes", "()Lcom/urbanairship/channel/AttributeEditor;", "GetEditAttributesHandler")]
	public virtual unsafe global::UrbanAirship.Channel.AttributeEditor EditAttributes ()
	{
		const string __id = "editAttributes.()Lcom/urbanairship/channel/AttributeEditor;";
		// editAttributes takes no arguments and returns a local reference to a new or existing
		// editor.
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		// TransferLocalRef hands the reference to the wrapper. The null-forgiving operator assumes
		// Java never returns null here.
		return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.AttributeEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
	}

	static Delegate? cb_editAttributes;
#pragma warning disable 0169
	static Delegate GetEditAttributesHandler ()
	{
		if (cb_editAttributes == null)
			cb_editAttributes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_EditAttributes);
		return cb_editAttributes;
	}

	static IntPtr n_EditAttributes (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// ToLocalJniHandle gives Java a fresh local reference to the editor returned by the
		// managed override.
		return JNIEnv.ToLocalJniHandle (__this.EditAttributes ());
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='editTagGroups' and count(parameter)=0]"
	[Register ("editTagGroups", "()Lcom/urbanairship/channel/TagGroupsEditor;", "GetEditTagGroupsHandler")]
	public virtual unsafe global::UrbanAirship.Channel.TagGroupsEditor EditTagGroups ()
	{
		const string __id = "editTagGroups.()Lcom/urbanairship/channel/TagGroupsEditor;";
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		// Wraps the returned TagGroupsEditor in the same way as EditAttributes.
		return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagGroupsEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
	}

	static Delegate? cb_editTagGroups;
#pragma warning disable 0169
	static Delegate GetEditTagGroupsHandler ()
	{
		if (cb_editTagGroups == null)
			cb_editTagGroups = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_EditTagGroups);
		return cb_editTagGroups;
	}

	static IntPtr n_EditTagGroups (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Returns the result of an overriding EditTagGroups to Java as a local reference.
		return JNIEnv.ToLocalJniHandle (__this.EditTagGroups ());
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/method[@name='forceUpdate' and count(parameter)=0]"
	[Register ("forceUpdate", "()V", "GetForceUpdateHandler")]
	public virtual unsafe void ForceUpdate ()
	{
		const string __id = "forceUpdate.()V";
		// forceUpdate takes no arguments and returns nothing, so only the method id and this are
		// passed.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	static Delegate? cb_forceUpdate;
#pragma warning disable 0169
	static Delegate GetForceUpdateHandler ()
	{
		if (cb_forceUpdate == null)
			cb_forceUpdate = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ForceUpdate);
		return cb_forceUpdate;
	}

	static void n_ForceUpdate (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.NamedUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Dispatches Java's forceUpdate to the managed virtual, so a subclass override runs.
		__this.ForceUpdate ();
	}
#pragma warning restore 0169

		/// <summary>
		/// Holds one member table per class. It binds the Java class name to NamedUser, and every
		/// call above uses it to find methods and dispatch them.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/NamedUser", typeof (NamedUser));

		internal static IntPtr class_ref {
			// Gives the JNI handle of the Java class resolved by _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the Java.Lang.Object base which Java class and
		/// managed type this binding level stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java object. transfer says whether the wrapper
		/// takes over javaReference.
		/// </summary>
		protected NamedUser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='NamedUser']/constructor[@name='NamedUser' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.PreferenceDataStore'] and parameter[3][@type='com.urbanairship.config.AirshipRuntimeConfig'] and parameter[4][@type='com.urbanairship.channel.AirshipChannel']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/config/AirshipRuntimeConfig;Lcom/urbanairship/channel/AirshipChannel;)V", "")]
		public unsafe NamedUser (global::Android.Content.Context? context, global::UrbanAirship.PreferenceDataStore? preferenceDataStore, global::Com.Urbanairship.Config.AirshipRuntimeConfig? runtimeConfig, global::UrbanAirship.Channel.AirshipChannel? airshipChannel) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when this managed object is being created for an existing
			// Java instance, and building a second Java object would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Four stack slots hold the constructor arguments, and each null argument becomes
				// a null reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((preferenceDataStore == null) ? IntPtr.Zero : ((global::Java.Lang.Object) preferenceDataStore).Handle);
				__args [2] = new JniArgumentValue ((runtimeConfig == null) ? IntPtr.Zero : ((global::Java.Lang.Object) runtimeConfig).Handle);
				__args [3] = new JniArgumentValue ((airshipChannel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) airshipChannel).Handle);
				// StartCreateInstance is given GetType(), so a managed subclass gets a Java object
				// of its own registered class, not just the base class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/config/AirshipRuntimeConfig;Lcom/urbanairship/channel/AirshipChannel;)V", GetType (), __args);
				// SetHandle runs between the start and finish steps, so this object owns the new
				// reference before Java construction completes.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/PreferenceDataStore;Lcom/urbanairship/config/AirshipRuntimeConfig;Lcom/urbanairship/channel/AirshipChannel;)V", this, __args);
			} finally {
				// Keeps all four arguments reachable until the Java constructor has returned,
				// since Java received only their raw handles.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (preferenceDataStore);
				global::System.GC.KeepAlive (runtimeConfig);
				global::System.GC.KeepAlive (airshipChannel);
			}
		}

		/// <summary>
		/// Weakly holds the implementor that carries every Attribute handler. Later subscriptions
		/// reuse it while it is still alive.
		/// </summary>
		WeakReference? weak_implementor_AddAttributeListener;

		public event EventHandler<global::UrbanAirship.Channel.AttributeEventArgs> Attribute {
			add {
				// If no live implementor exists, EventHelper creates one, registers it once
				// through AddAttributeListener, and then adds value to its Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::UrbanAirship.Channel.IAttributeListener, global::UrbanAirship.Channel.IAttributeListenerImplementor>(ref weak_implementor_AddAttributeListener, __CreateIAttributeListenerImplementor, AddAttributeListener, __h => __h.Handler += value);
			}

			remove {
				// Removes value from the Handler. When __IsEmpty reports no handlers left, the
				// unregister callback runs, and it throws NotSupportedException, so removing the
				// last handler fails.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::UrbanAirship.Channel.IAttributeListener, global::UrbanAirship.Channel.IAttributeListenerImplementor>(ref weak_implementor_AddAttributeListener, global::UrbanAirship.Channel.IAttributeListenerImplementor.__IsEmpty, __h => { throw new global::System.NotSupportedException ("Cannot unregister from UrbanAirship.Channel.IAttributeListener.AddAttributeListener"); }, __h => __h.Handler -= value);
			}
		}

		global::UrbanAirship.Channel.IAttributeListenerImplementor __CreateIAttributeListenerImplementor ()
		{
			// Gives the implementor this NamedUser.
			return new global::UrbanAirship.Channel.IAttributeListenerImplementor (this);
		}

		/// <summary>
		/// Plays the same role as weak_implementor_AddAttributeListener, but for TagGroup
		/// subscribers.
		/// </summary>
		WeakReference? weak_implementor_AddTagGroupListener;

		public event EventHandler<global::UrbanAirship.Channel.TagGroupEventArgs> TagGroup {
			add {
				// Registers the shared implementor through AddTagGroupListener the first time,
				// then attaches value.
				global::Java.Interop.EventHelper.AddEventHandler<global::UrbanAirship.Channel.ITagGroupListener, global::UrbanAirship.Channel.ITagGroupListenerImplementor>(ref weak_implementor_AddTagGroupListener, __CreateITagGroupListenerImplementor, AddTagGroupListener, __h => __h.Handler += value);
			}

			remove {
				// Removing the last TagGroup handler reaches the throwing unregister callback,
				// just as Attribute does.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::UrbanAirship.Channel.ITagGroupListener, global::UrbanAirship.Channel.ITagGroupListenerImplementor>(ref weak_implementor_AddTagGroupListener, global::UrbanAirship.Channel.ITagGroupListenerImplementor.__IsEmpty, __h => { throw new global::System.NotSupportedException ("Cannot unregister from UrbanAirship.Channel.ITagGroupListener.AddTagGroupListener"); }, __h => __h.Handler -= value);
			}
		}

		global::UrbanAirship.Channel.ITagGroupListenerImplementor __CreateITagGroupListenerImplementor ()
		{
			return new global::UrbanAirship.Channel.ITagGroupListenerImplementor (this);
		}

	}
}
