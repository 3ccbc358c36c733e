/*
 * Connects com.urbanairship.app.ApplicationListener to C# in both directions.
 * IApplicationListenerInvoker wraps a Java listener so that OnBackground and OnForeground reach
 * Java with their long argument, using the same steps as other invokers: validate the handle, hold
 * a global class reference and cache method IDs. IApplicationListenerImplementor is a Java-visible
 * object whose two callbacks raise C# handlers, passing the sender stored at construction and the
 * long wrapped in BackgroundEventArgs or ForegroundEventArgs. __IsEmpty tells whether either
 * handler is still set.
 */
using System;
using Android.Runtime;
using UrbanAirship.App;
namespace UrbanAirship.App {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.app']/interface[@name='ApplicationListener']"
	[Register ("com/urbanairship/app/ApplicationListener", DoNotGenerateAcw=true)]
	internal class IApplicationListenerInvoker : global::Java.Lang.Object, global::UrbanAirship.App.IApplicationListener {

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/app/ApplicationListener", typeof (IApplicationListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static global::UrbanAirship.App.IApplicationListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IApplicationListener> (handle, transfer);
		}

		/// <summary>
		/// Rejects handles whose object does not implement ApplicationListener before the base
		/// constructor takes them.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.app.ApplicationListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IApplicationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onBackground_J;
#pragma warning disable 0169
		static Delegate GetOnBackground_JHandler ()
		{
			if (cb_onBackground_J == null)
				cb_onBackground_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_OnBackground_J);
			return cb_onBackground_J;
		}

		/// <summary>
		/// Forwards the long unchanged to the managed listener. The listener handle is not owned
		/// here, so DoNotTransfer is used.
		/// </summary>
		static void n_OnBackground_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::UrbanAirship.App.IApplicationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IApplicationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnBackground (p0);
		}
#pragma warning restore 0169

		IntPtr id_onBackground_J;
		public unsafe void OnBackground (long p0)
		{
			// "(J)V" is the JNI signature for a method that takes one long and returns void.
			// JValue(long) carries all 64 bits unchanged.
			if (id_onBackground_J == IntPtr.Zero)
				id_onBackground_J = JNIEnv.GetMethodID (class_ref, "onBackground", "(J)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onBackground_J, __args);
		}

		static Delegate? cb_onForeground_J;
#pragma warning disable 0169
		static Delegate GetOnForeground_JHandler ()
		{
			if (cb_onForeground_J == null)
				cb_onForeground_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_OnForeground_J);
			return cb_onForeground_J;
		}

		static void n_OnForeground_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::UrbanAirship.App.IApplicationListener __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.App.IApplicationListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnForeground (p0);
		}
#pragma warning restore 0169

		IntPtr id_onForeground_J;
		public unsafe void OnForeground (long p0)
		{
			if (id_onForeground_J == IntPtr.Zero)
				id_onForeground_J = JNIEnv.GetMethodID (class_ref, "onForeground", "(J)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onForeground_J, __args);
		}

	}

	/// <summary>
	/// Carries the long passed to OnBackground. It is set only in the constructor and is read-only
	/// afterwards.
	/// </summary>
	public class BackgroundEventArgs : global::System.EventArgs {

		long p0;

		public BackgroundEventArgs (long p0)
		{
			this.p0 = p0;
		}

		public long P0 {
			get { return p0; }
		}
	}

	public class ForegroundEventArgs : global::System.EventArgs {

		long p0;

		public ForegroundEventArgs (long p0)
		{
			this.p0 = p0;
		}

		public long P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/urbanairship/app/ApplicationListenerImplementor")]
	internal sealed class IApplicationListenerImplementor : global::Java.Lang.Object, IApplicationListener {
		object sender;

		/// <summary>
		/// The Java peer is built in two steps. StartCreateInstance produces the Java object for
		/// the no-argument "()V" constructor, the base class takes over that local reference, and
		/// FinishCreateInstance then completes construction on the handle. sender is stored last.
		/// </summary>
		public IApplicationListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/app/ApplicationListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// This is a public delegate field, not an event, so subscribers combine into it directly.
		/// Copying it into __h before the null check keeps a handler that is cleared concurrently
		/// from causing a NullReferenceException. When no handler is set, the callback is dropped.
		/// </summary>
		public global::System.EventHandler<BackgroundEventArgs>? OnBackgroundHandler;
		public void OnBackground (long p0)
		{
			var __h = OnBackgroundHandler;
			if (__h != null)
				__h (sender, new BackgroundEventArgs (p0));
		}

		public global::System.EventHandler<ForegroundEventArgs>? OnForegroundHandler;
		public void OnForeground (long p0)
		{
			var __h = OnForegroundHandler;
			if (__h != null)
				__h (sender, new ForegroundEventArgs (p0));
		}

		/// <summary>
		/// True only when both handler fields are null, which tells a caller that this implementor
		/// forwards nothing.
		/// </summary>
		internal static bool __IsEmpty (IApplicationListenerImplementor value)
		{
			return (value.OnBackgroundHandler == null && value.OnForegroundHandler == null);
		}
	}

}
