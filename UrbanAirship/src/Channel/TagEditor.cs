/*
 * Abstract managed peer for a Java tag editor. AddTag, AddTags, RemoveTag, RemoveTags and Clear
 * each pass their input to the matching Java method and wrap the editor that Java returns, which
 * lets calls be chained, while Apply calls the Java apply. OnApply is the abstract hook that a
 * managed subclass must implement. Java reaches it through n_OnApply, which wraps the two Java
 * string sets before dispatching. Every other bound method also has a cached handler and an n_
 * callback, so managed overrides run when Java calls them. The protected constructor creates a
 * Java object matching the concrete managed subclass.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace UrbanAirship.Channel {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/TagEditor", DoNotGenerateAcw=true)]
	public abstract class TagEditor : global::Java.Lang.Object {
	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='addTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("addTag", "(Ljava/lang/String;)Lcom/urbanairship/channel/TagEditor;", "GetAddTag_Ljava_lang_String_Handler")]
	public virtual unsafe global::UrbanAirship.Channel.TagEditor AddTag (string? tag)
	{
		const string __id = "addTag.(Ljava/lang/String;)Lcom/urbanairship/channel/TagEditor;";
		// Creates the tag as a Java string local reference. A null tag becomes a null reference.
		var native_tag = JNIEnv.NewString (tag);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_tag);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The returned editor reference is handed to its wrapper with TransferLocalRef. The
			// null-forgiving operator assumes addTag never returns null.
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			// Frees the tag string even if addTag throws.
			JNIEnv.DeleteLocalRef (native_tag);
		}
	}

	static Delegate? cb_addTag_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetAddTag_Ljava_lang_String_Handler ()
	{
		// Builds the addTag callback delegate on first request and caches it for later
		// registrations.
		if (cb_addTag_Ljava_lang_String_ == null)
			cb_addTag_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddTag_Ljava_lang_String_);
		return cb_addTag_Ljava_lang_String_;
	}

	/// <summary>
	/// Java calls this when a subclass overrides AddTag. The tag is read without taking ownership,
	/// and the editor that comes back is returned as a new local reference.
	/// </summary>
	static IntPtr n_AddTag_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tag)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var tag = JNIEnv.GetString (native_tag, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.ToLocalJniHandle (__this.AddTag (tag));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='addTags' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.String&gt;']]"
	[Register ("addTags", "(Ljava/util/Set;)Lcom/urbanairship/channel/TagEditor;", "GetAddTags_Ljava_util_Set_Handler")]
	public virtual unsafe global::UrbanAirship.Channel.TagEditor AddTags (global::System.Collections.Generic.ICollection<string>? tags)
	{
		const string __id = "addTags.(Ljava/util/Set;)Lcom/urbanairship/channel/TagEditor;";
		// ToLocalJniHandle produces a Java Set local reference for the managed collection, which
		// is what the Java signature requires.
		var native_tags = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (tags);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_tags);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			// Releases the Set reference whether or not addTags throws.
			JNIEnv.DeleteLocalRef (native_tags);
			// Keeps tags reachable until the Java call has finished with the reference built from
			// it.
			global::System.GC.KeepAlive (tags);
		}
	}

	static Delegate? cb_addTags_Ljava_util_Set_;
#pragma warning disable 0169
	static Delegate GetAddTags_Ljava_util_Set_Handler ()
	{
		if (cb_addTags_Ljava_util_Set_ == null)
			cb_addTags_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddTags_Ljava_util_Set_);
		return cb_addTags_Ljava_util_Set_;
	}

	static IntPtr n_AddTags_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tags)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Wraps the Java set as an ICollection of string without taking ownership, since Java
		// still holds native_tags.
		var tags = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_tags, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.AddTags (tags));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='apply' and count(parameter)=0]"
	[Register ("apply", "()V", "GetApplyHandler")]
	public virtual unsafe void Apply ()
	{
		const string __id = "apply.()V";
		// apply takes no arguments and returns nothing.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	static Delegate? cb_apply;
#pragma warning disable 0169
	static Delegate GetApplyHandler ()
	{
		if (cb_apply == null)
			cb_apply = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Apply);
		return cb_apply;
	}

	static void n_Apply (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Routes Java's apply to the managed virtual, so an overriding Apply runs.
		__this.Apply ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='clear' and count(parameter)=0]"
	[Register ("clear", "()Lcom/urbanairship/channel/TagEditor;", "GetClearHandler")]
	public virtual unsafe global::UrbanAirship.Channel.TagEditor Clear ()
	{
		const string __id = "clear.()Lcom/urbanairship/channel/TagEditor;";
		// Calls clear and wraps the returned editor like the other chaining methods.
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
	}

	static Delegate? cb_clear;
#pragma warning disable 0169
	static Delegate GetClearHandler ()
	{
		if (cb_clear == null)
			cb_clear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Clear);
		return cb_clear;
	}

	static IntPtr n_Clear (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Returns an overriding Clear's result to Java as a local reference.
		return JNIEnv.ToLocalJniHandle (__this.Clear ());
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='onApply' and count(parameter)=3 and parameter[1][@type='boolean'] and parameter[2][@type='java.util.Set&lt;java.lang.String&gt;'] and parameter[3][@type='java.util.Set&lt;java.lang.String&gt;']]"
	[Register ("onApply", "(ZLjava/util/Set;Ljava/util/Set;)V", "GetOnApply_ZLjava_util_Set_Ljava_util_Set_Handler")]
	protected abstract void OnApply (bool p0, global::System.Collections.Generic.ICollection<string>? p1, global::System.Collections.Generic.ICollection<string>? p2);

	/// <summary>
	/// Caches the delegate for onApply. As onApply is abstract, this callback is how Java reaches
	/// every managed implementation.
	/// </summary>
	static Delegate? cb_onApply_ZLjava_util_Set_Ljava_util_Set_;
#pragma warning disable 0169
	static Delegate GetOnApply_ZLjava_util_Set_Ljava_util_Set_Handler ()
	{
		if (cb_onApply_ZLjava_util_Set_Ljava_util_Set_ == null)
			cb_onApply_ZLjava_util_Set_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, IntPtr, IntPtr>) n_OnApply_ZLjava_util_Set_Ljava_util_Set_);
		return cb_onApply_ZLjava_util_Set_Ljava_util_Set_;
	}

	/// <summary>
	/// The boolean arrives as a plain value, while p1 and p2 arrive as Java Set references that
	/// stay owned by Java, hence DoNotTransfer.
	/// </summary>
	static void n_OnApply_ZLjava_util_Set_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1, IntPtr native_p2)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var p1 = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
		var p2 = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_p2, JniHandleOwnership.DoNotTransfer)!;
		// Calls the subclass's OnApply with the wrapped sets. They remain views over Java's
		// references only for as long as Java keeps them.
		__this.OnApply (p0, p1, p2);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='removeTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("removeTag", "(Ljava/lang/String;)Lcom/urbanairship/channel/TagEditor;", "GetRemoveTag_Ljava_lang_String_Handler")]
	public virtual unsafe global::UrbanAirship.Channel.TagEditor RemoveTag (string? tag)
	{
		const string __id = "removeTag.(Ljava/lang/String;)Lcom/urbanairship/channel/TagEditor;";
		// Creates the tag string for removeTag. The finally below frees it even on failure.
		var native_tag = JNIEnv.NewString (tag);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_tag);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// Wraps the editor returned by removeTag, taking over its local reference.
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			JNIEnv.DeleteLocalRef (native_tag);
		}
	}

	static Delegate? cb_removeTag_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetRemoveTag_Ljava_lang_String_Handler ()
	{
		if (cb_removeTag_Ljava_lang_String_ == null)
			cb_removeTag_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveTag_Ljava_lang_String_);
		return cb_removeTag_Ljava_lang_String_;
	}

	static IntPtr n_RemoveTag_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tag)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var tag = JNIEnv.GetString (native_tag, JniHandleOwnership.DoNotTransfer);
		// Sends an overriding RemoveTag's result back to Java as a new local reference.
		return JNIEnv.ToLocalJniHandle (__this.RemoveTag (tag));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/method[@name='removeTags' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.String&gt;']]"
	[Register ("removeTags", "(Ljava/util/Set;)Lcom/urbanairship/channel/TagEditor;", "GetRemoveTags_Ljava_util_Set_Handler")]
	public virtual unsafe global::UrbanAirship.Channel.TagEditor RemoveTags (global::System.Collections.Generic.ICollection<string>? tags)
	{
		const string __id = "removeTags.(Ljava/util/Set;)Lcom/urbanairship/channel/TagEditor;";
		// Builds a Java Set from the managed collection to match the removeTags signature.
		var native_tags = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (tags);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_tags);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			// Frees the temporary Set reference after removeTags returns or throws.
			JNIEnv.DeleteLocalRef (native_tags);
			// Keeps the managed collection alive until Java is done with the reference built from
			// it.
			global::System.GC.KeepAlive (tags);
		}
	}

	static Delegate? cb_removeTags_Ljava_util_Set_;
#pragma warning disable 0169
	static Delegate GetRemoveTags_Ljava_util_Set_Handler ()
	{
		if (cb_removeTags_Ljava_util_Set_ == null)
			cb_removeTags_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveTags_Ljava_util_Set_);
		return cb_removeTags_Ljava_util_Set_;
	}

	static IntPtr n_RemoveTags_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tags)
	{
		var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.TagEditor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Wraps the incoming Java set without ownership before calling the managed RemoveTags.
		var tags = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_tags, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.RemoveTags (tags));
	}
#pragma warning restore 0169

		/// <summary>
		/// Holds the member table for com/urbanairship/channel/TagEditor. Every call in this class
		/// uses it to find and dispatch Java methods.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/TagEditor", typeof (TagEditor));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Along with ThresholdType, this identifies this binding level to the Java.Lang.Object
			// base.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java editor. The runtime uses this path for editors returned from
		/// Java, such as those from AddTag.
		/// </summary>
		protected TagEditor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='TagEditor']/constructor[@name='TagEditor' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		protected unsafe TagEditor () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java instance already exists for this object, as when Java
			// itself created it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() names the concrete subclass, because TagEditor is abstract and only
				// derived types are constructed. The constructor takes no arguments, so null is
				// passed.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Binds the new reference before FinishCreateInstance completes the Java
				// construction.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
