/*
 * Wraps a Java view so C# code can configure it and pass it markup. Each public method packs its
 * arguments into JNI argument values and calls the Java method of the same name on the object
 * behind Handle. The four block-quote properties read and write Java instance fields directly
 * through the shared static _members table, so no copy of their values is kept in C#. Each virtual
 * setter also has a static n_ method and a lazily cached delegate, so Java can call back into a C#
 * override: Java calls n_, n_ finds the managed peer and calls the virtual method, and that method
 * makes the JNI call. The ClickATag event builds on SetOnClickATagListener: it creates one
 * listener object on demand, holds it weakly, and clears the Java listener once the last handler
 * is removed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Sufficientlysecure.Htmltextview {
	/// <summary>
	/// Maps this class onto an existing Java class by its JNI name. DoNotGenerateAcw tells the
	/// build not to emit a Java wrapper class for it, because the Java class already exists.
	/// </summary>
	[Register ("org/sufficientlysecure/htmltextview/HtmlTextView", DoNotGenerateAcw=true)]
	public class HtmlTextView : global::Org.Sufficientlysecure.Htmltextview.JellyBeanSpanFixTextView {

		/// <summary>
		/// A const is copied into every caller when the caller is compiled, so changing this value
		/// has no effect on the Java side.
		/// </summary>
		[Register ("DEBUG")]
		public const bool Debug = false;

		/// <summary>
		/// Shared per-class cache of the JNI class reference and the field and method IDs. Every
		/// accessor below looks members up by a "name.signature" string, so a misspelled name or
		/// signature fails at run time, not at compile time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/HtmlTextView", typeof (HtmlTextView));

		// int blockQuoteBackgroundColor
		[Register ("blockQuoteBackgroundColor")]
		public int BlockQuoteBackgroundColor {
			get {
				// The key is the Java field name plus its JNI type code ("I" for int). The code
				// must match the Java field's declared type, or the field lookup fails.
				return _members.InstanceFields.GetInt32Value ("blockQuoteBackgroundColor.I", this);
			}
			set {
				// The value is written straight into the Java field without going through any Java
				// setter, so no Java code runs because of this assignment.
				_members.InstanceFields.SetValue ("blockQuoteBackgroundColor.I", this, value);
			}
		}

		// float blockQuoteGap
		[Register ("blockQuoteGap")]
		public float BlockQuoteGap {
			get {
				// "F" is the JNI type code for float, matching GetSingleValue. An int accessor on
				// this key would not find the field.
				return _members.InstanceFields.GetSingleValue ("blockQuoteGap.F", this);
			}
			set {
				_members.InstanceFields.SetValue ("blockQuoteGap.F", this, value);
			}
		}

		// int blockQuoteStripColor
		[Register ("blockQuoteStripColor")]
		public int BlockQuoteStripColor {
			get {
				return _members.InstanceFields.GetInt32Value ("blockQuoteStripColor.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("blockQuoteStripColor.I", this, value);
			}
		}

		// float blockQuoteStripWidth
		[Register ("blockQuoteStripWidth")]
		public float BlockQuoteStripWidth {
			get {
				return _members.InstanceFields.GetSingleValue ("blockQuoteStripWidth.F", this);
			}
			set {
				_members.InstanceFields.SetValue ("blockQuoteStripWidth.F", this, value);
			}
		}

		/// <summary>
		/// Hides the base class's class_ref, so code that uses this type gets this class's JNI
		/// handle rather than the parent's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists and needs a C# wrapper. transfer states whether
		/// this wrapper takes over and later releases the passed reference.
		/// </summary>
		protected HtmlTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe HtmlTextView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero. If Handle is already set, the Java
			// object exists (the C# peer is being attached to it), and creating a second Java
			// object here would orphan the first.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// GetType() makes a C# subclass instantiate its own Java class rather than this
				// one. Object creation and constructor execution are split so that SetHandle can
				// bind the new object to this wrapper in between; a Java constructor that calls
				// overridden methods then finds this C# object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// TransferLocalRef makes this wrapper take over the JNI local reference and
				// release it, leaving the wrapper with its own long-lived reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps context reachable until the JNI call that used its raw handle has
				// returned, so its Java reference cannot be released mid-call.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Same two-phase creation as the one-argument constructor, with the attribute set as a
		/// second reference argument.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe HtmlTextView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (attrs == null ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Same sequence again. defStyle is a plain int copied by value, so unlike context and
		/// attrs it needs no KeepAlive.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe HtmlTextView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (attrs == null ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				__args [2] = new JniArgumentValue (defStyle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Delegate cached statically so it is created only once and is not collected while Java
		/// holds a native pointer to it.
		/// </summary>
		static Delegate cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name from the third argument of the Register attribute below, when natives
		/// are registered for a C# subclass that overrides SetClickableTableSpan.
		/// </summary>
		static Delegate GetSetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_Handler ()
		{
			if (cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ == null)
				cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_);
			return cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_;
		}

		/// <summary>
		/// Entry point from Java into C#. Both handles are wrapped with DoNotTransfer because the
		/// Java caller still owns those references. The call then goes through the virtual method,
		/// so a C# override runs instead of looping back into Java.
		/// </summary>
		static void n_SetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clickableTableSpan)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var clickableTableSpan = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan> (native_clickableTableSpan, JniHandleOwnership.DoNotTransfer);
			__this.SetClickableTableSpan (clickableTableSpan);
		}
#pragma warning restore 0169

		/// <summary>
		/// A null span is passed to Java as a null reference; what the Java method does with null
		/// is up to the Java side.
		/// </summary>
		[Register ("setClickableTableSpan", "(Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;)V", "GetSetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_Handler")]
		public unsafe virtual void SetClickableTableSpan (global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan clickableTableSpan)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (clickableTableSpan == null ? IntPtr.Zero : ((global::Java.Lang.Object) clickableTableSpan).Handle);
				// The "name.signature" key picks the Java overload. InvokeVirtualVoidMethod
				// resolves and caches the method ID on first use.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setClickableTableSpan.(Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (clickableTableSpan);
			}
		}

		static Delegate cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_;
#pragma warning disable 0169
		static Delegate GetSetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_Handler ()
		{
			if (cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ == null)
				cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_);
			return cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_;
		}

		static void n_SetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_drawTableLinkSpan)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var drawTableLinkSpan = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan> (native_drawTableLinkSpan, JniHandleOwnership.DoNotTransfer);
			__this.SetDrawTableLinkSpan (drawTableLinkSpan);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as SetClickableTableSpan: a null argument becomes a Java null, and
		/// KeepAlive holds the span until the call returns.
		/// </summary>
		[Register ("setDrawTableLinkSpan", "(Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;)V", "GetSetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_Handler")]
		public unsafe virtual void SetDrawTableLinkSpan (global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan drawTableLinkSpan)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (drawTableLinkSpan == null ? IntPtr.Zero : ((global::Java.Lang.Object) drawTableLinkSpan).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDrawTableLinkSpan.(Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (drawTableLinkSpan);
			}
		}

		static Delegate cb_setHtml_I;
#pragma warning disable 0169
		static Delegate GetSetHtml_IHandler ()
		{
			if (cb_setHtml_I == null)
				cb_setHtml_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetHtml_I);
			return cb_setHtml_I;
		}

		/// <summary>
		/// A resource id is an int passed by value, so this callback only needs to resolve the view
		/// before forwarding the call.
		/// </summary>
		static void n_SetHtml_I (IntPtr jnienv, IntPtr native__this, int resId)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetHtml (resId);
		}
#pragma warning restore 0169

		static Delegate cb_setHtml_ILandroid_text_Html_ImageGetter_;
#pragma warning disable 0169
		static Delegate GetSetHtml_ILandroid_text_Html_ImageGetter_Handler ()
		{
			if (cb_setHtml_ILandroid_text_Html_ImageGetter_ == null)
				cb_setHtml_ILandroid_text_Html_ImageGetter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_SetHtml_ILandroid_text_Html_ImageGetter_);
			return cb_setHtml_ILandroid_text_Html_ImageGetter_;
		}

		/// <summary>
		/// The image getter may be a Java object or a C# implementation; GetObject returns the
		/// matching C# wrapper for either.
		/// </summary>
		static void n_SetHtml_ILandroid_text_Html_ImageGetter_ (IntPtr jnienv, IntPtr native__this, int resId, IntPtr native_imageGetter)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var imageGetter = global::Java.Lang.Object.GetObject<global::Android.Text.Html.IImageGetter> (native_imageGetter, JniHandleOwnership.DoNotTransfer);
			__this.SetHtml (resId, imageGetter);
		}
#pragma warning restore 0169

		/// <summary>
		/// resId is handed to Java unchanged; resolving the resource into markup happens on the
		/// Java side.
		/// </summary>
		[Register ("setHtml", "(I)V", "GetSetHtml_IHandler")]
		public unsafe virtual void SetHtml (int resId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (resId);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setHtml.(I)V", this, __args);
		}

		[Register ("setHtml", "(ILandroid/text/Html$ImageGetter;)V", "GetSetHtml_ILandroid_text_Html_ImageGetter_Handler")]
		public unsafe virtual void SetHtml (int resId, global::Android.Text.Html.IImageGetter imageGetter)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (resId);
				__args [1] = new JniArgumentValue (imageGetter == null ? IntPtr.Zero : ((global::Java.Lang.Object) imageGetter).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHtml.(ILandroid/text/Html$ImageGetter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (imageGetter);
			}
		}

		static Delegate cb_setHtml_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetHtml_Ljava_lang_String_Handler ()
		{
			if (cb_setHtml_Ljava_lang_String_ == null)
				cb_setHtml_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHtml_Ljava_lang_String_);
			return cb_setHtml_Ljava_lang_String_;
		}

		/// <summary>
		/// GetString copies the Java string into a new C# string, and DoNotTransfer leaves the Java
		/// caller's reference untouched.
		/// </summary>
		static void n_SetHtml_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_html)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var html = JNIEnv.GetString (native_html, JniHandleOwnership.DoNotTransfer);
			__this.SetHtml (html);
		}
#pragma warning restore 0169

		static Delegate cb_setHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_;
#pragma warning disable 0169
		static Delegate GetSetHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_Handler ()
		{
			if (cb_setHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_ == null)
				cb_setHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_);
			return cb_setHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_;
		}

		static void n_SetHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_html, IntPtr native_imageGetter)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var html = JNIEnv.GetString (native_html, JniHandleOwnership.DoNotTransfer);
			var imageGetter = global::Java.Lang.Object.GetObject<global::Android.Text.Html.IImageGetter> (native_imageGetter, JniHandleOwnership.DoNotTransfer);
			__this.SetHtml (html, imageGetter);
		}
#pragma warning restore 0169

		[Register ("setHtml", "(Ljava/lang/String;)V", "GetSetHtml_Ljava_lang_String_Handler")]
		public unsafe virtual void SetHtml (string html)
		{
			// NewString creates a Java string and a JNI local reference to it. The finally block
			// deletes that reference after the call, because local references are limited per
			// native frame and Java has finished with the argument once the call returns.
			IntPtr native_html = JNIEnv.NewString (html);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_html);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHtml.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_html);
			}
		}

		[Register ("setHtml", "(Ljava/lang/String;Landroid/text/Html$ImageGetter;)V", "GetSetHtml_Ljava_lang_String_Landroid_text_Html_ImageGetter_Handler")]
		public unsafe virtual void SetHtml (string html, global::Android.Text.Html.IImageGetter imageGetter)
		{
			// Same string handling as the one-argument overload. The image getter's handle is
			// passed alongside it and kept alive until the call ends.
			IntPtr native_html = JNIEnv.NewString (html);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_html);
				__args [1] = new JniArgumentValue (imageGetter == null ? IntPtr.Zero : ((global::Java.Lang.Object) imageGetter).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHtml.(Ljava/lang/String;Landroid/text/Html$ImageGetter;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_html);
				global::System.GC.KeepAlive (imageGetter);
			}
		}

		static Delegate cb_setListIndentPx_F;
#pragma warning disable 0169
		static Delegate GetSetListIndentPx_FHandler ()
		{
			if (cb_setListIndentPx_F == null)
				cb_setListIndentPx_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetListIndentPx_F);
			return cb_setListIndentPx_F;
		}

		static void n_SetListIndentPx_F (IntPtr jnienv, IntPtr native__this, float px)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetListIndentPx (px);
		}
#pragma warning restore 0169

		/// <summary>
		/// px is forwarded unchanged; no unit conversion happens in this wrapper.
		/// </summary>
		[Register ("setListIndentPx", "(F)V", "GetSetListIndentPx_FHandler")]
		public unsafe virtual void SetListIndentPx (float px)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (px);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setListIndentPx.(F)V", this, __args);
		}

		static Delegate cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_;
#pragma warning disable 0169
		static Delegate GetSetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_Handler ()
		{
			if (cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_ == null)
				cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_);
			return cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_;
		}

		static void n_SetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onClickATagListener)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var onClickATagListener = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener> (native_onClickATagListener, JniHandleOwnership.DoNotTransfer);
			__this.SetOnClickATagListener (onClickATagListener);
		}
#pragma warning restore 0169

		/// <summary>
		/// Replaces the Java view's single listener. Calling this directly after using ClickATag
		/// replaces the event's listener object, so handlers added to that object no longer receive
		/// clicks.
		/// </summary>
		[Register ("setOnClickATagListener", "(Lorg/sufficientlysecure/htmltextview/OnClickATagListener;)V", "GetSetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_Handler")]
		public unsafe virtual void SetOnClickATagListener (global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener onClickATagListener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (onClickATagListener == null ? IntPtr.Zero : ((global::Java.Lang.Object) onClickATagListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOnClickATagListener.(Lorg/sufficientlysecure/htmltextview/OnClickATagListener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (onClickATagListener);
			}
		}

		static Delegate cb_setRemoveTrailingWhiteSpace_Z;
#pragma warning disable 0169
		static Delegate GetSetRemoveTrailingWhiteSpace_ZHandler ()
		{
			if (cb_setRemoveTrailingWhiteSpace_Z == null)
				cb_setRemoveTrailingWhiteSpace_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetRemoveTrailingWhiteSpace_Z);
			return cb_setRemoveTrailingWhiteSpace_Z;
		}

		static void n_SetRemoveTrailingWhiteSpace_Z (IntPtr jnienv, IntPtr native__this, bool removeTrailingWhiteSpace)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTextView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRemoveTrailingWhiteSpace (removeTrailingWhiteSpace);
		}
#pragma warning restore 0169

		/// <summary>
		/// The bool travels as the JNI "Z" (boolean) type.
		/// </summary>
		[Register ("setRemoveTrailingWhiteSpace", "(Z)V", "GetSetRemoveTrailingWhiteSpace_ZHandler")]
		public unsafe virtual void SetRemoveTrailingWhiteSpace (bool removeTrailingWhiteSpace)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (removeTrailingWhiteSpace);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setRemoveTrailingWhiteSpace.(Z)V", this, __args);
		}

		/// <summary>
		/// Held weakly so this wrapper does not keep the listener object alive on its own; once the
		/// Java view holds it as its listener, the listener outlives this field's weak hold.
		/// </summary>
		WeakReference weak_implementor_SetOnClickATagListener;

		/// <summary>
		/// Adding a handler creates and registers a listener object when none is alive, then
		/// attaches the handler to it. Removing a handler detaches it, and when __IsEmpty reports
		/// no handlers left, the Java listener is cleared by passing null.
		/// </summary>
		public event EventHandler<global::Org.Sufficientlysecure.Htmltextview.ClickATagEventArgs> ClickATag {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener, global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor> (
						ref weak_implementor_SetOnClickATagListener,
						__CreateIOnClickATagListenerImplementor,
						SetOnClickATagListener,
						__h => __h.Handler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener, global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor> (
						ref weak_implementor_SetOnClickATagListener,
						global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor.__IsEmpty,
						__v => SetOnClickATagListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory passed to the event's add accessor. The listener object receives this view so
		/// that it can report clicks from it.
		/// </summary>
		global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor __CreateIOnClickATagListenerImplementor ()
		{
			return new global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor (this);
		}
	}
}
