/*
 * Declares .NET interfaces that mirror two Java callback interfaces, plus three delegate shapes
 * for raw JNI calls. Each interface and method carries a Register attribute that gives the Java
 * type name, the JNI method signature, and an invoker type and handler getter that the runtime
 * binds to when crossing between Java and managed code. A C# class that implements one of these
 * interfaces can then receive OnClick or HandleTag calls, and its bool result is passed back to
 * Java.
 */
using System;
using Android.Runtime;

/// <summary>
/// Native callback shape that takes the JNI environment pointer and a class handle; the trailing L
/// follows the JNI code for an object result, returned here as a raw IntPtr reference.
/// </summary>
internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
/// <summary>
/// Same two JNI arguments with no result, matching the JNI V (void) code.
/// </summary>
internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
/// <summary>
/// Same two arguments returning a bool, matching the JNI Z (boolean) code, which is also the
/// trailing Z in the OnClick and HandleTag signatures.
/// </summary>
internal delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);

namespace Org.Sufficientlysecure.Htmltextview {
	// Metadata.xml XPath interface reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/interface[@name='OnClickATagListener']"
	[Register ("org/sufficientlysecure/htmltextview/OnClickATagListener", "", "Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerInvoker")]
	public interface IOnClickATagListener : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/interface[@name='OnClickATagListener']/method[@name='onClick' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("onClick", "(Landroid/view/View;Ljava/lang/String;Ljava/lang/String;)Z", "GetOnClick_Landroid_view_View_Ljava_lang_String_Ljava_lang_String_Handler:Org.Sufficientlysecure.Htmltextview.IOnClickATagListenerInvoker, PrivoDex.Org.SufficientlySecure.HtmlTextView")]
		bool OnClick (global::Android.Views.View p0, string p1, string p2);
		
	}
}


namespace Org.Sufficientlysecure.Htmltextview {
	// Metadata.xml XPath interface reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/interface[@name='WrapperTagHandler']"
	[Register ("org/sufficientlysecure/htmltextview/WrapperTagHandler", "", "Org.Sufficientlysecure.Htmltextview.IWrapperTagHandlerInvoker")]
	public interface IWrapperTagHandler : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/interface[@name='WrapperTagHandler']/method[@name='handleTag' and count(parameter)=4 and parameter[1][@type='boolean'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='android.text.Editable'] and parameter[4][@type='org.xml.sax.Attributes']]"
		[Register ("handleTag", "(ZLjava/lang/String;Landroid/text/Editable;Lorg/xml/sax/Attributes;)Z", "GetHandleTag_ZLjava_lang_String_Landroid_text_Editable_Lorg_xml_sax_Attributes_Handler:Org.Sufficientlysecure.Htmltextview.IWrapperTagHandlerInvoker, PrivoDex.Org.SufficientlySecure.HtmlTextView")]
		bool HandleTag (bool p0, string p1, global::Android.Text.IEditable p2, global::Org.Xml.Sax.IAttributes p3);
		
	}
}
