/*
 * Turns the Java link-click callback into a C# event. The implementor is created as a Java peer
 * and stores the sender it was given. OnClick builds the event arguments, calls the Handler
 * delegate and returns Handled to Java. When no handler is attached, OnClick returns false.
 * __IsEmpty lets the caller detect when the last handler is gone.
 */
using System;
using Android.Runtime;

namespace Org.Sufficientlysecure.Htmltextview {
	/// <summary>
	/// Carries the clicked view and the two strings of onClick; Handled is returned to Java.
	/// </summary>
	public partial class ClickATagEventArgs : global::System.EventArgs {

		public ClickATagEventArgs (bool handled, global::Android.Views.View p0, string p1, string p2)
		{
			this.handled = handled;
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		bool handled;
		public bool Handled {
			get { return handled; }
			set { handled = value; }
		}

		global::Android.Views.View p0;
		public global::Android.Views.View P0 {
			get { return p0; }
		}

		string p1;
		public string P1 {
			get { return p1; }
		}

		string p2;
		public string P2 {
			get { return p2; }
		}
	}

	[global::Android.Runtime.Register ("mono/org/sufficientlysecure/htmltextview/OnClickATagListenerImplementor")]
	internal sealed partial class IOnClickATagListenerImplementor : global::Java.Lang.Object, IOnClickATagListener {

		object sender;

		public IOnClickATagListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/org/sufficientlysecure/htmltextview/OnClickATagListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Runs the Java constructor only after the base constructor has bound the new object
			// to this wrapper.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<ClickATagEventArgs> Handler;

		public bool OnClick (global::Android.Views.View p0, string p1, string p2)
		{
			var __h = Handler;
			if (__h == null)
				return false;
			// Handled starts as true, so a handler that leaves it unchanged reports the click as
			// handled.
			var __e = new ClickATagEventArgs (true, p0, p1, p2);
			__h (sender, __e);
			return __e.Handled;
		}

		internal static bool __IsEmpty (IOnClickATagListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
