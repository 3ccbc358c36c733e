/*
 * Lets .NET code drive a Java builder that holds HTML-formatting settings. Each property getter
 * and Set method packs its arguments, calls the matching Java method through the shared _members
 * table by "name.signature", and wraps the Java result back into a .NET object. The Set methods
 * return the builder that Java hands back, so calls can be chained. For each member, a cached
 * delegate and an n_ method carry calls the other way, so Java can reach overrides written in a
 * .NET subclass. The ClickATag event sits on top of the OnClickATagListener property: the first
 * handler installs one listener object on the Java side, and removing the last handler clears it.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Org.Sufficientlysecure.Htmltextview {
	/// <summary>
	/// Register ties this class to the Java type by its JNI name. DoNotGenerateAcw=true keeps the
	/// build from emitting a Java-side class for it, because the Java class named here is the one
	/// being wrapped.
	/// </summary>
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/HtmlFormatterBuilder", DoNotGenerateAcw=true)]
	public class HtmlFormatterBuilder : global::Java.Lang.Object {

		/// <summary>
		/// One static table per class, keyed by the JNI class name. Every Java call and callback
		/// lookup in this class resolves methods through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/HtmlFormatterBuilder", typeof (HtmlFormatterBuilder));

		/// <summary>
		/// Gives the raw JNI class handle held by _members. The new modifier hides the base member
		/// of the same name, so code in this type gets this class rather than Java.Lang.Object's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the same _members table, so base-class machinery resolves Java methods against
		/// this class. The attributes only hide the member from the debugger and the editor.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares a call's target against ThresholdClass and ThresholdType to tell a
		/// call on this exact type from one on a .NET subclass.
		/// </summary>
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
		/// Used by the runtime to wrap a Java object that already exists. transfer says whether
		/// this wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected HtmlFormatterBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java object through its no-argument constructor, signature ()V. The base
		/// call with IntPtr.Zero leaves the wrapper without a handle until the steps below attach
		/// one.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe HtmlFormatterBuilder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be present when the Java side created this object first and the
			// runtime is now building its .NET wrapper. Returning early avoids creating a second
			// Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() rather than typeof is used, so a .NET subclass gets a Java object of
				// its own registered type.
				JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// TransferLocalRef makes the wrapper take over the returned local reference.
				// SetHandle has to come before FinishCreateInstance, which is handed this wrapper
				// to complete creation.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Holds the callback delegate so it is built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_getClickableTableSpan;
#pragma warning disable 0169
		/// <summary>
		/// The getter of ClickableTableSpan names this connector in its Register attribute. The
		/// runtime calls it when a .NET subclass overrides that property, so that Java calls to
		/// getClickableTableSpan are routed to n_GetClickableTableSpan.
		/// </summary>
		static Delegate GetGetClickableTableSpanHandler ()
		{
			if (cb_getClickableTableSpan == null)
				cb_getClickableTableSpan = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetClickableTableSpan);
			return cb_getClickableTableSpan;
		}

		/// <summary>
		/// Entry point for calls from Java. GetObject finds the .NET wrapper for native__this with
		/// DoNotTransfer, because that reference belongs to the calling Java frame. The property is
		/// read virtually, so a subclass override supplies the answer.
		/// </summary>
		static IntPtr n_GetClickableTableSpan (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle hands Java a new local reference to the result, or a Java null when
			// the property is null.
			return JNIEnv.ToLocalJniHandle (__this.ClickableTableSpan);
		}
#pragma warning restore 0169

		static Delegate cb_getDrawTableLinkSpan;
#pragma warning disable 0169
		/// <summary>
		/// Same connector pattern as for ClickableTableSpan, serving Java calls to
		/// getDrawTableLinkSpan.
		/// </summary>
		static Delegate GetGetDrawTableLinkSpanHandler ()
		{
			if (cb_getDrawTableLinkSpan == null)
				cb_getDrawTableLinkSpan = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDrawTableLinkSpan);
			return cb_getDrawTableLinkSpan;
		}

		static IntPtr n_GetDrawTableLinkSpan (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DrawTableLinkSpan);
		}
#pragma warning restore 0169

		static Delegate cb_getHtml;
#pragma warning disable 0169
		/// <summary>
		/// Connector for getHtml, which the Register attribute on the Html getter names.
		/// </summary>
		static Delegate GetGetHtmlHandler ()
		{
			if (cb_getHtml == null)
				cb_getHtml = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetHtml);
			return cb_getHtml;
		}

		static IntPtr n_GetHtml (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString copies the .NET string into a new Java string that is returned to the Java
			// caller.
			return JNIEnv.NewString (__this.Html);
		}
#pragma warning restore 0169

		static Delegate cb_getImageGetter;
#pragma warning disable 0169
		/// <summary>
		/// Connector for getImageGetter. The result goes back to Java as a local reference, as with
		/// the span getters.
		/// </summary>
		static Delegate GetGetImageGetterHandler ()
		{
			if (cb_getImageGetter == null)
				cb_getImageGetter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImageGetter);
			return cb_getImageGetter;
		}

		static IntPtr n_GetImageGetter (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ImageGetter);
		}
#pragma warning restore 0169

		static Delegate cb_getIndent;
#pragma warning disable 0169
		static Delegate GetGetIndentHandler ()
		{
			if (cb_getIndent == null)
				cb_getIndent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetIndent);
			return cb_getIndent;
		}

		/// <summary>
		/// Indent is a primitive float, so it is returned by value with no reference to create or
		/// release.
		/// </summary>
		static float n_GetIndent (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Indent;
		}
#pragma warning restore 0169

		static Delegate cb_isRemoveTrailingWhiteSpace;
#pragma warning disable 0169
		static Delegate GetIsRemoveTrailingWhiteSpaceHandler ()
		{
			if (cb_isRemoveTrailingWhiteSpace == null)
				cb_isRemoveTrailingWhiteSpace = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsRemoveTrailingWhiteSpace);
			return cb_isRemoveTrailingWhiteSpace;
		}

		/// <summary>
		/// Primitive boolean, returned directly to the Java caller.
		/// </summary>
		static bool n_IsRemoveTrailingWhiteSpace (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsRemoveTrailingWhiteSpace;
		}
#pragma warning restore 0169

		static Delegate cb_getOnClickATagListener;
#pragma warning disable 0169
		/// <summary>
		/// Connector for getOnClickATagListener, named in the Register attribute of the
		/// OnClickATagListener getter.
		/// </summary>
		static Delegate GetGetOnClickATagListenerHandler ()
		{
			if (cb_getOnClickATagListener == null)
				cb_getOnClickATagListener = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOnClickATagListener);
			return cb_getOnClickATagListener;
		}

		static IntPtr n_GetOnClickATagListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnClickATagListener);
		}
#pragma warning restore 0169

		static Delegate cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for the OnClickATagListener setter; unlike the getters, the callback it wraps
		/// returns nothing.
		/// </summary>
		static Delegate GetSetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_Handler ()
		{
			if (cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_ == null)
				cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_);
			return cb_setOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_;
		}

		/// <summary>
		/// Both the builder and the incoming listener are looked up with DoNotTransfer, since the
		/// Java caller keeps its references. The assignment runs the .NET setter, or a subclass
		/// override of it.
		/// </summary>
		static void n_SetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_onClickATagListener)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener onClickATagListener = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener> (native_onClickATagListener, JniHandleOwnership.DoNotTransfer);
			__this.OnClickATagListener = onClickATagListener;
		}
#pragma warning restore 0169

		/// <summary>
		/// InvokeVirtualObjectMethod calls Java getClickableTableSpan on this object. GetObject
		/// with TransferLocalRef takes over the returned local reference and reuses a registered
		/// wrapper or makes a new one; a Java null gives null.
		/// </summary>
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan ClickableTableSpan {
			[Register ("getClickableTableSpan", "()Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;", "GetGetClickableTableSpanHandler")]
			get {
				// The id is "name.signature" and is how _members finds the Java method to call.
				const string __id = "getClickableTableSpan.()Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;";
				try {
					 global::Java.Interop.JniObjectReference _result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan> (_result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Same call pattern as ClickableTableSpan, for Java getDrawTableLinkSpan.
		/// </summary>
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan DrawTableLinkSpan {
			[Register ("getDrawTableLinkSpan", "()Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;", "GetGetDrawTableLinkSpanHandler")]
			get {
				const string __id = "getDrawTableLinkSpan.()Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;";
				try {
					 global::Java.Interop.JniObjectReference _result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan> (_result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// JNIEnv.GetString copies the Java string into a .NET string and takes over the local
		/// reference; a Java null gives null.
		/// </summary>
		public virtual unsafe string Html {
			[Register ("getHtml", "()Ljava/lang/String;", "GetGetHtmlHandler")]
			get {
				const string __id = "getHtml.()Ljava/lang/String;";
				try {
					 global::Java.Interop.JniObjectReference _result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (_result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// The Java result is wrapped as Android's IImageGetter interface, the type Android uses to
		/// load images named in HTML.
		/// </summary>
		public virtual unsafe global::Android.Text.Html.IImageGetter ImageGetter {
			[Register ("getImageGetter", "()Landroid/text/Html$ImageGetter;", "GetGetImageGetterHandler")]
			get {
				const string __id = "getImageGetter.()Landroid/text/Html$ImageGetter;";
				try {
					 global::Java.Interop.JniObjectReference _result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Text.Html.IImageGetter> (_result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// getIndent returns a primitive float, so there is no reference to release. The value is
		/// whatever Java reports; no range is checked here.
		/// </summary>
		public virtual unsafe float Indent {
			[Register ("getIndent", "()F", "GetGetIndentHandler")]
			get {
				const string __id = "getIndent.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Maps Java isRemoveTrailingWhiteSpace, a primitive boolean, with no conversion.
		/// </summary>
		public virtual unsafe bool IsRemoveTrailingWhiteSpace {
			[Register ("isRemoveTrailingWhiteSpace", "()Z", "GetIsRemoveTrailingWhiteSpaceHandler")]
			get {
				const string __id = "isRemoveTrailingWhiteSpace.()Z";
				try {
					return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

		/// <summary>
		/// The one Java listener slot for link clicks. The ClickATag event writes to it through
		/// this setter, so assigning the property directly replaces whatever listener the event
		/// installed.
		/// </summary>
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener OnClickATagListener {
			[Register ("getOnClickATagListener", "()Lorg/sufficientlysecure/htmltextview/OnClickATagListener;", "GetGetOnClickATagListenerHandler")]
			get {
				const string __id = "getOnClickATagListener.()Lorg/sufficientlysecure/htmltextview/OnClickATagListener;";
				try {
					 global::Java.Interop.JniObjectReference _result = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener> (_result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setOnClickATagListener", "(Lorg/sufficientlysecure/htmltextview/OnClickATagListener;)V", "GetSetOnClickATagListener_Lorg_sufficientlysecure_htmltextview_OnClickATagListener_Handler")]
			set {
				const string __id = "setOnClickATagListener.(Lorg/sufficientlysecure/htmltextview/OnClickATagListener;)V";
				try {
					// Argument buffer for the single Java parameter. It lives on the stack only
					// for this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// null passes a Java null. Any other value must be a Java.Lang.Object, or the
					// cast throws InvalidCastException before Java is called.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// In the finally block, KeepAlive keeps value reachable until the Java call
					// has returned, so its handle stays valid for the whole call.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for setClickableTableSpan. Its callback returns a reference because the Java
		/// method returns the builder.
		/// </summary>
		static Delegate GetSetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_Handler ()
		{
			if (cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ == null)
				cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_);
			return cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_;
		}

		/// <summary>
		/// Looks up the builder and the span with DoNotTransfer, then returns the builder from
		/// SetClickableTableSpan as a new local reference, so chaining also works for Java callers.
		/// </summary>
		static IntPtr n_SetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clickableTableSpan)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan clickableTableSpan = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan> (native_clickableTableSpan, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetClickableTableSpan (clickableTableSpan));
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the span to Java setClickableTableSpan and wraps the builder Java returns, which
		/// allows chains such as builder.SetClickableTableSpan(span).SetIndent(10f).
		/// </summary>
		[Register ("setClickableTableSpan", "(Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;", "GetSetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_Handler")]
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder SetClickableTableSpan (global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan clickableTableSpan)
		{
			const string __id = "setClickableTableSpan.(Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to object turns the null test into a plain reference comparison. null
				// is sent as a Java null.
				__args [0] = new JniArgumentValue ((object) clickableTableSpan == null ? IntPtr.Zero : ((global::Java.Lang.Object) clickableTableSpan).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned wrapper is whatever object Java gives back, found or created by
				// GetObject. TransferLocalRef takes over its local reference.
				return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (clickableTableSpan);
			}
		}

		static Delegate cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for setDrawTableLinkSpan, built the same way as the one for
		/// setClickableTableSpan.
		/// </summary>
		static Delegate GetSetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_Handler ()
		{
			if (cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ == null)
				cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_);
			return cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_;
		}

		/// <summary>
		/// Same lookups as for setClickableTableSpan, forwarding the draw span to
		/// SetDrawTableLinkSpan.
		/// </summary>
		static IntPtr n_SetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_drawTableLinkSpan)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan drawTableLinkSpan = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan> (native_drawTableLinkSpan, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetDrawTableLinkSpan (drawTableLinkSpan));
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the span to Java setDrawTableLinkSpan and returns the builder Java gives back.
		/// KeepAlive below holds the argument for the length of the call.
		/// </summary>
		[Register ("setDrawTableLinkSpan", "(Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;", "GetSetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_Handler")]
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder SetDrawTableLinkSpan (global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan drawTableLinkSpan)
		{
			const string __id = "setDrawTableLinkSpan.(Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((object) drawTableLinkSpan == null ? IntPtr.Zero : ((global::Java.Lang.Object) drawTableLinkSpan).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (drawTableLinkSpan);
			}
		}

		static Delegate cb_setHtml_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for setHtml, named in the Register attribute on SetHtml.
		/// </summary>
		static Delegate GetSetHtml_Ljava_lang_String_Handler ()
		{
			if (cb_setHtml_Ljava_lang_String_ == null)
				cb_setHtml_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetHtml_Ljava_lang_String_);
			return cb_setHtml_Ljava_lang_String_;
		}

		static IntPtr n_SetHtml_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_html)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString copies the incoming Java string without taking over its reference, which
			// stays with the Java caller.
			string html = JNIEnv.GetString (native_html, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetHtml (html));
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the HTML text to Java setHtml and returns the builder Java gives back, for
		/// chaining.
		/// </summary>
		[Register ("setHtml", "(Ljava/lang/String;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;", "GetSetHtml_Ljava_lang_String_Handler")]
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder SetHtml (string html)
		{
			const string __id = "setHtml.(Ljava/lang/String;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;";
			// NewString creates a local reference that this method owns. The finally block deletes
			// it even if the Java call throws, so repeated calls do not fill the JNI local
			// reference table.
			IntPtr native_html = JNIEnv.NewString (html);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_html);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_html);
			}
		}

		static Delegate cb_setImageGetter_Landroid_text_Html_ImageGetter_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for setImageGetter, built the same way as the other setter connectors.
		/// </summary>
		static Delegate GetSetImageGetter_Landroid_text_Html_ImageGetter_Handler ()
		{
			if (cb_setImageGetter_Landroid_text_Html_ImageGetter_ == null)
				cb_setImageGetter_Landroid_text_Html_ImageGetter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetImageGetter_Landroid_text_Html_ImageGetter_);
			return cb_setImageGetter_Landroid_text_Html_ImageGetter_;
		}

		static IntPtr n_SetImageGetter_Landroid_text_Html_ImageGetter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageGetter)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java image getter is looked up as Android's IImageGetter interface,
			// with DoNotTransfer.
			global::Android.Text.Html.IImageGetter imageGetter = global::Java.Lang.Object.GetObject<global::Android.Text.Html.IImageGetter> (native_imageGetter, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetImageGetter (imageGetter));
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the image getter to Java setImageGetter. A null getter is sent as a Java null.
		/// </summary>
		[Register ("setImageGetter", "(Landroid/text/Html$ImageGetter;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;", "GetSetImageGetter_Landroid_text_Html_ImageGetter_Handler")]
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder SetImageGetter (global::Android.Text.Html.IImageGetter imageGetter)
		{
			const string __id = "setImageGetter.(Landroid/text/Html$ImageGetter;)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((object) imageGetter == null ? IntPtr.Zero : ((global::Java.Lang.Object) imageGetter).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (imageGetter);
			}
		}

		static Delegate cb_setIndent_F;
#pragma warning disable 0169
		static Delegate GetSetIndent_FHandler ()
		{
			if (cb_setIndent_F == null)
				cb_setIndent_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetIndent_F);
			return cb_setIndent_F;
		}

		/// <summary>
		/// The float arrives by value from Java, so only the builder needs a lookup.
		/// </summary>
		static IntPtr n_SetIndent_F (IntPtr jnienv, IntPtr native__this, float indent)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetIndent (indent));
		}
#pragma warning restore 0169

		/// <summary>
		/// The value is passed unchanged: SetIndent(24f) sends 24.0 to Java setIndent. No unit
		/// conversion or range check happens on this side.
		/// </summary>
		[Register ("setIndent", "(F)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;", "GetSetIndent_FHandler")]
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder SetIndent (float indent)
		{
			const string __id = "setIndent.(F)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (indent);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_setRemoveTrailingWhiteSpace_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for setRemoveTrailingWhiteSpace. The boolean comes in by value.
		/// </summary>
		static Delegate GetSetRemoveTrailingWhiteSpace_ZHandler ()
		{
			if (cb_setRemoveTrailingWhiteSpace_Z == null)
				cb_setRemoveTrailingWhiteSpace_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetRemoveTrailingWhiteSpace_Z);
			return cb_setRemoveTrailingWhiteSpace_Z;
		}

		static IntPtr n_SetRemoveTrailingWhiteSpace_Z (IntPtr jnienv, IntPtr native__this, bool removeTrailingWhiteSpace)
		{
			global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetRemoveTrailingWhiteSpace (removeTrailingWhiteSpace));
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the flag to Java setRemoveTrailingWhiteSpace and returns the builder Java gives
		/// back.
		/// </summary>
		[Register ("setRemoveTrailingWhiteSpace", "(Z)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;", "GetSetRemoveTrailingWhiteSpace_ZHandler")]
		public virtual unsafe global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder SetRemoveTrailingWhiteSpace (bool removeTrailingWhiteSpace)
		{
			const string __id = "setRemoveTrailingWhiteSpace.(Z)Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (removeTrailingWhiteSpace);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Weak reference to the one implementor object that every ClickATag handler shares.
		/// EventHelper creates the implementor when there is none and clears this field when the
		/// last handler is removed.
		/// </summary>
		WeakReference weak_implementor___SetOnClickATagListener;

		/// <summary>
		/// On the first +=, no implementor exists, so the factory makes one, the
		/// OnClickATagListener setter installs it in Java, and then the handler is added. A second
		/// += finds the live implementor and only adds its handler.
		/// </summary>
		public event EventHandler<global::Org.Sufficientlysecure.Htmltextview.ClickATagEventArgs> ClickATag {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener, global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor>(
						ref weak_implementor___SetOnClickATagListener,
						__CreateIOnClickATagListenerImplementor,
						(__v) => OnClickATagListener = __v,
						(__h) => __h.Handler += value);
			}
			// Does nothing if there is no live implementor. After the handler is removed, if
			// __IsEmpty reports no handlers left, the Java listener is set to null and the weak
			// reference is dropped, so the next += starts over.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListener, global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor>(
						ref weak_implementor___SetOnClickATagListener,
						global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor.__IsEmpty,
						(__v) => OnClickATagListener = null,
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory given to AddEventHandler and called only when no live implementor exists. It
		/// passes this builder to the new implementor.
		/// </summary>
		global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor __CreateIOnClickATagListenerImplementor ()
		{
			return new global::Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerImplementor (this);
		}
	}
}
