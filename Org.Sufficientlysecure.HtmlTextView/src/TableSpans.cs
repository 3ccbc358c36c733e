/*
 * Exposes two Java span classes of the HTML text view library to .NET, so C# code can create, call
 * and subclass them. Each wrapper keeps a static JniPeerMembers table tied to its Java class name,
 * and routes construction and method calls through JNI instead of holding managed state.
 * ClickableTableSpan derives from ClickableSpan and forwards OnClick to the Java onClick.
 * DrawTableLinkSpan derives from Java.Lang.Object and has only constructors here.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Sufficientlysecure.Htmltextview {
	// Metadata.xml XPath class reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='ClickableTableSpan']"
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/ClickableTableSpan", DoNotGenerateAcw=true)]
	public class ClickableTableSpan : global::Android.Text.Style.ClickableSpan {
		/// <summary>
		/// Looked up by JNI class name, so this string must match the Java class exactly, or the
		/// peer type cannot be resolved.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/ClickableTableSpan", typeof (ClickableTableSpan));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the binding runtime this class's Java and managed
		/// types, so it can tell a managed subclass from this binding type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java instance that already exists; transfer says whether this wrapper takes
		/// ownership of the JNI reference.
		/// </summary>
		protected ClickableTableSpan (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe ClickableTableSpan () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set means the Java object was created on another path, so a second
			// one must not be made.
			if (Handle != IntPtr.Zero)
				return;
			// GetType() rather than typeof(ClickableTableSpan) lets a managed subclass get its own
			// Java peer class.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef hands the local reference to this wrapper, which manages it from
			// then on.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object allocated above; it must follow
			// SetHandle.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='ClickableTableSpan']/method[@name='onClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onClick", "(Landroid/view/View;)V", "")]
		public override unsafe void OnClick (global::Android.Views.View widget)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null widget is passed to Java as a null reference (IntPtr.Zero), not as a
				// handle.
				__args [0] = new JniArgumentValue (widget == null ? IntPtr.Zero : ((global::Java.Lang.Object) widget).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onClick.(Landroid/view/View;)V", this, __args);
			} finally {
				// Keeps the widget from being collected until the Java call has returned, since
				// only its raw handle was passed.
				global::System.GC.KeepAlive (widget);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='org.sufficientlysecure.htmltextview']/class[@name='DrawTableLinkSpan']"
	[global::Android.Runtime.Register ("org/sufficientlysecure/htmltextview/DrawTableLinkSpan", DoNotGenerateAcw=true)]
	public class DrawTableLinkSpan : global::Java.Lang.Object {
		/// <summary>
		/// Same lookup as in ClickableTableSpan, but for the DrawTableLinkSpan Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/sufficientlysecure/htmltextview/DrawTableLinkSpan", typeof (DrawTableLinkSpan));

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

		protected DrawTableLinkSpan (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe DrawTableLinkSpan () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a handle already exists, as in ClickableTableSpan.
			if (Handle != IntPtr.Zero)
				return;
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
