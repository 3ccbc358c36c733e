/*
 * Gives C# access to a Java class's static formatHtml method. FormatHtml passes the builder's Java
 * handle through JNI and wraps the returned Spanned as an ISpanned. The static _members table
 * supplies the class reference and resolves the method by a name and signature key.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Sufficientlysecure.Htmltextview {
	// Metadata.xml XPath class reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlFormatter']"
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/HtmlFormatter", DoNotGenerateAcw=true)]
	public class HtmlFormatter : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/HtmlFormatter", typeof (HtmlFormatter));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Wraps a Java object that already exists; transfer decides whether this wrapper takes
		/// over the passed reference.
		/// </summary>
		protected HtmlFormatter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='HtmlFormatter']/method[@name='formatHtml' and count(parameter)=1 and parameter[1][@type='org.sufficientlysecure.htmltextview.HtmlFormatterBuilder']]"
		[Register ("formatHtml", "(Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;)Landroid/text/Spanned;", "")]
		public static unsafe global::Android.Text.ISpanned FormatHtml (global::Org.Sufficientlysecure.Htmltextview.HtmlFormatterBuilder builder)
		{
			// The key joins the Java method name and its JNI signature, which must match the Java
			// declaration or the lookup fails at run time.
			const string __id = "formatHtml.(Lorg/sufficientlysecure/htmltextview/HtmlFormatterBuilder;)Landroid/text/Spanned;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null builder is sent to Java as a null reference.
				__args [0] = new JniArgumentValue (builder == null ? IntPtr.Zero : ((global::Java.Lang.Object) builder).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef gives the returned local reference to the wrapper, which
				// releases it.
				return global::Java.Lang.Object.GetObject<global::Android.Text.ISpanned> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps builder reachable until the JNI call that used its raw handle has
				// returned.
				global::System.GC.KeepAlive (builder);
			}
		}
	}
}
