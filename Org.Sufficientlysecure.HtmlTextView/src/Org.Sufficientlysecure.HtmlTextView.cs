/*
 * Wraps a Java HTML tag handler so that managed code can both call it and override it. Each Java
 * method has two parts. A managed wrapper packs the arguments into a JNI argument array and
 * invokes the Java method virtually. A static callback, which the runtime binds through the
 * handler name in the Register attribute, runs when Java calls the method: it resolves the managed
 * peer and calls the virtual wrapper, so a subclass override runs for calls from either side. All
 * wrappers share one peer-members table keyed on the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Sufficientlysecure.Htmltextview {
	// Metadata.xml XPath class reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']"
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/HtmlTagHandler", DoNotGenerateAcw=true)]
	public class HtmlTagHandler : global::Java.Lang.Object, global::Org.Sufficientlysecure.Htmltextview.IWrapperTagHandler {
		/// <summary>
		/// Holds the JNI class lookup and the method lookups for the Java class. Every property and
		/// call below reads from this single static instance, so the class name given here must
		/// match the one in the Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/HtmlTagHandler", typeof (HtmlTagHandler));

		/// <summary>
		/// Raw JNI handle of the Java class, for code in the same assembly that needs the class
		/// reference directly.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared table makes the base type resolve methods against this Java class
		/// rather than against java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Class handle the runtime compares against when deciding whether a call targets this
		/// exact type; it is the same handle as class_ref.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with the Java class in the shared table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java instance; transfer says whether this
		/// wrapper takes over the given reference.
		/// </summary>
		protected HtmlTagHandler (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe HtmlTagHandler () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When the handle is already set, the Java object already exists, so returning here
			// avoids creating a second one.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Starts construction of the Java object with the no-argument constructor; passing the
			// runtime type lets a managed subclass get its own Java peer class.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// Hands the local reference returned by StartCreateInstance to this wrapper, which
			// must happen before FinishCreateInstance.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes creation so that the managed peer is tied to the new Java object; it must
			// follow SetHandle.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate for handleTag; it is created once on first request and then
		/// reused.
		/// </summary>
		static global::System.Delegate? cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_;
#pragma warning restore 0169

		/// <summary>
		/// Named in the Register attribute of HandleTag, so the runtime calls it to get the native
		/// entry point for an override; the delegate wraps the static callback below.
		/// </summary>
		static global::System.Delegate GetHandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_Handler ()
		{
			if (cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ == null)
				cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZLLL_Z) n_HandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_);
			return cb_handleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Delegate target")]
		static bool n_HandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_ (IntPtr jnienv, IntPtr native__this, bool opening, IntPtr native_tag, IntPtr native_output, IntPtr native_attributes)
		{
			// Entry from Java: the receiver and each object argument are looked up as managed
			// wrappers with DoNotTransfer, since Java still owns those references during the call.
			global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? tag = JNIEnv.GetString (native_tag, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Text.IEditable? output = global::Java.Lang.Object.GetObject<global::Android.Text.IEditable> (native_output, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Xml.Sax.IAttributes? attributes = global::Java.Lang.Object.GetObject<global::Org.Xml.Sax.IAttributes> (native_attributes, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches through the virtual method, so a subclass override runs; the base version
			// calls straight back into Java.
			bool __ret = __this.HandleTag (opening, tag, output, attributes);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/method[@name='handleTag' and count(parameter)=4 and parameter[1][@type='boolean'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.text.Editable'] and parameter[4][@type='org.xml.sax.Attributes']]"
		[Register ("handleTag", "(ZLjava/lang/String;Landroid/text/Editable;Lorg/xml/sax/Attributes;)Z", "GetHandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_Handler")]
		public virtual unsafe bool HandleTag (bool opening, string? tag, global::Android.Text.IEditable? output, global::Org.Xml.Sax.IAttributes? attributes)
		{
			// Copies the tag into a new Java string held as a local reference, which the finally
			// block frees whether or not the call throws.
			IntPtr native_tag = JNIEnv.NewString (tag);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (opening);
				__args [1] = new JniArgumentValue (native_tag);
				// A null output or attributes argument is passed to Java as a null reference.
				__args [2] = new JniArgumentValue ((output == null) ? IntPtr.Zero : ((global::Java.Lang.Object) output).Handle);
				__args [3] = new JniArgumentValue ((attributes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attributes).Handle);
				// Virtual invocation resolves the Java method on the object's runtime class, so a
				// Java subclass override of handleTag is honoured; its boolean result is returned
				// unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("handleTag.(ZLjava/lang/String;Landroid/text/Editable;Lorg/xml/sax/Attributes;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_tag);
				// Keeps the wrappers reachable until the Java call returns, so their handles are
				// not released in the middle of the call.
				GC.KeepAlive (output);
				GC.KeepAlive (attributes);
			}
		}
#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate for setClickableTableSpan, built on first request in the same
		/// way as the handleTag delegate.
		/// </summary>
		static global::System.Delegate? cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_;
#pragma warning restore 0169

		static global::System.Delegate GetSetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_Handler ()
		{
			if (cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ == null)
				cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_);
			return cb_setClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Delegate target")]
		static void n_SetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clickableTableSpan)
		{
			// Converts the receiver and argument handles to managed wrappers without taking
			// ownership, then forwards to the virtual setter.
			global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan? clickableTableSpan = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan> (native_clickableTableSpan, JniHandleOwnership.DoNotTransfer)!;
			__this.SetClickableTableSpan (clickableTableSpan);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/method[@name='setClickableTableSpan' and count(parameter)=1 and parameter[1][@type='org.sufficientlysecure.htmltextview.ClickableTableSpan']]"
		[Register ("setClickableTableSpan", "(Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;)V", "GetSetClickableTableSpan_Lorg_sufficientlysecure_htmltextview_ClickableTableSpan_Handler")]
		public virtual unsafe void SetClickableTableSpan (global::Org.Sufficientlysecure.Htmltextview.ClickableTableSpan? clickableTableSpan)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null span becomes a null Java reference, so passing null reaches the Java
				// setter as null.
				__args [0] = new JniArgumentValue ((clickableTableSpan == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clickableTableSpan).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setClickableTableSpan.(Lorg/sufficientlysecure/htmltextview/ClickableTableSpan;)V", this, __args);
			} finally {
				// Keeps the span wrapper reachable until the Java call finishes.
				GC.KeepAlive (clickableTableSpan);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate for setDrawTableLinkSpan.
		/// </summary>
		static global::System.Delegate? cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_;
#pragma warning restore 0169

		static global::System.Delegate GetSetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_Handler ()
		{
			if (cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ == null)
				cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_);
			return cb_setDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Delegate target")]
		static void n_SetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_ (IntPtr jnienv, IntPtr native__this, IntPtr native_drawTableLinkSpan)
		{
			// Follows the same pattern as the clickable-span callback: resolve the wrappers
			// without ownership, then call the virtual setter.
			global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan? drawTableLinkSpan = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan> (native_drawTableLinkSpan, JniHandleOwnership.DoNotTransfer)!;
			__this.SetDrawTableLinkSpan (drawTableLinkSpan);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/method[@name='setDrawTableLinkSpan' and count(parameter)=1 and parameter[1][@type='org.sufficientlysecure.htmltextview.DrawTableLinkSpan']]"
		[Register ("setDrawTableLinkSpan", "(Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;)V", "GetSetDrawTableLinkSpan_Lorg_sufficientlysecure_htmltextview_DrawTableLinkSpan_Handler")]
		public virtual unsafe void SetDrawTableLinkSpan (global::Org.Sufficientlysecure.Htmltextview.DrawTableLinkSpan? drawTableLinkSpan)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passes the span's handle, or a null reference when the span is null.
				__args [0] = new JniArgumentValue ((drawTableLinkSpan == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawTableLinkSpan).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDrawTableLinkSpan.(Lorg/sufficientlysecure/htmltextview/DrawTableLinkSpan;)V", this, __args);
			} finally {
				GC.KeepAlive (drawTableLinkSpan);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate for setListIndentPx; the float arrives by value, so no object
		/// lookup is needed for it.
		/// </summary>
		static global::System.Delegate? cb_setListIndentPx_F;
#pragma warning restore 0169

		static global::System.Delegate GetSetListIndentPx_FHandler ()
		{
			if (cb_setListIndentPx_F == null)
				cb_setListIndentPx_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetListIndentPx_F);
			return cb_setListIndentPx_F;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Delegate target")]
		static void n_SetListIndentPx_F (IntPtr jnienv, IntPtr native__this, float px)
		{
			// Only the receiver needs resolving; px is forwarded as it arrives, so 24.5f from Java
			// reaches SetListIndentPx as 24.5f.
			global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler __this = global::Java.Lang.Object.GetObject<global::Org.Sufficientlysecure.Htmltextview.HtmlTagHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetListIndentPx (px);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/method[@name='setListIndentPx' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setListIndentPx", "(F)V", "GetSetListIndentPx_FHandler")]
		public virtual unsafe void SetListIndentPx (float px)
		{
			// No try/finally is needed here, because a float argument creates no Java reference
			// and leaves no wrapper to keep alive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (px);
			// No range check is made on this side; zero or negative values are passed to Java
			// exactly as given.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setListIndentPx.(F)V", this, __args);
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/field[@name='A_ITEM']"
		[Register ("A_ITEM")]
		public const string AItem = (string) "HTML_TEXTVIEW_ESCAPED_A_TAG";

		// Metadata.xml XPath field reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/field[@name='LIST_ITEM']"
		[Register ("LIST_ITEM")]
		public const string ListItem = (string) "HTML_TEXTVIEW_ESCAPED_LI_TAG";

		// Metadata.xml XPath field reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/field[@name='ORDERED_LIST']"
		[Register ("ORDERED_LIST")]
		public const string OrderedList = (string) "HTML_TEXTVIEW_ESCAPED_OL_TAG";

		// Metadata.xml XPath field reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/field[@name='PLACEHOLDER_ITEM']"
		[Register ("PLACEHOLDER_ITEM")]
		public const string PlaceholderItem = (string) "HTML_TEXTVIEW_ESCAPED_PLACEHOLDER";

		// Metadata.xml XPath field reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlTagHandler']/field[@name='UNORDERED_LIST']"
		[Register ("UNORDERED_LIST")]
		public const string UnorderedList = (string) "HTML_TEXTVIEW_ESCAPED_UL_TAG";
	}
}
