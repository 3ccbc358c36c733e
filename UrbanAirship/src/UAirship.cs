/*
 * Wraps the Java UAirship entry point. TakeOff starts it with an Application and
 * AirshipConfigOptions, Shared returns the instance, IsFlying reports whether it is running, and
 * instance properties hand out the channel, push manager and config. TakeOff has three overloads:
 * one without a ready callback, one with an IOnReadyCallback, and one taking a plain Action. The
 * Action overload wraps the delegate in OnReadyCallbackImplementor, a Java-visible object whose
 * OnAirshipReady invokes it. Static members go through _members.StaticMethods and need no
 * instance, while properties call getters on the wrapped Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']"
	[global::Android.Runtime.Register ("com/urbanairship/UAirship", DoNotGenerateAcw=true)]
	public partial class UAirship : global::Java.Lang.Object {
		/// <summary>
		/// Caches the Java class and method IDs for both the static and the instance calls below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/UAirship", typeof (UAirship));

		/// <summary>
		/// JNI class handle for UAirship; new hides the base member, so lookups here use this
		/// class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Lets the base class tell an instance of exactly this type from one of a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected UAirship (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship']/interface[@name='UAirship.OnReadyCallback']"
		[Register ("com/urbanairship/UAirship$OnReadyCallback", "", "UrbanAirship.UAirship/IOnReadyCallbackInvoker")]
		public partial interface IOnReadyCallback : IJavaObject, IJavaPeerable {
			/// <summary>
			/// The signature ties this method to Java onAirshipReady, which takes a UAirship and
			/// returns void; Java reaches it through the invoker named in the interface's Register
			/// attribute.
			/// </summary>
			[Register ("onAirshipReady", "(Lcom/urbanairship/UAirship;)V", "GetOnAirshipReady_Lcom_urbanairship_UAirship_Handler:UrbanAirship.UAirship/IOnReadyCallbackInvoker, AirshipBindings.Android.Core")]
			void OnAirshipReady (global::UrbanAirship.UAirship airship);
		}

		/// <summary>
		/// Hands the ready callback to a managed delegate.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/urbanairship/UAirship_OnReadyCallbackImplementor")]
		internal sealed class OnReadyCallbackImplementor : global::Java.Lang.Object, IOnReadyCallback {
			/// <summary>
			/// Set once in the constructor; the delegate overload of TakeOff never passes null
			/// here.
			/// </summary>
			readonly Action<global::UrbanAirship.UAirship> handler;

			public OnReadyCallbackImplementor (Action<global::UrbanAirship.UAirship> handler)
			{
				this.handler = handler;
			}

			public void OnAirshipReady (global::UrbanAirship.UAirship airship)
			{
				// Passes the ready instance straight to the delegate; the null-conditional call
				// makes a null handler do nothing instead of throwing.
				handler?.Invoke (airship);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='isFlying' and count(parameter)=0]"
		public static unsafe bool IsFlying {
			[Register ("isFlying", "()Z", "")]
			get {
				const string __id = "isFlying.()Z";
				// A static call with no arguments, so the argument pointer is null and no instance
				// is needed.
				return _members.StaticMethods.InvokeBooleanMethod (__id, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='getChannel' and count(parameter)=0]"
		public virtual unsafe global::UrbanAirship.Channel.AirshipChannel Channel {
			[Register ("getChannel", "()Lcom/urbanairship/channel/AirshipChannel;", "")]
			get {
				const string __id = "getChannel.()Lcom/urbanairship/channel/AirshipChannel;";
				// Calls the getter on this wrapped Java object; a null channel gives null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Channel.AirshipChannel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='getPushManager' and count(parameter)=0]"
		public virtual unsafe global::UrbanAirship.Push.PushManager PushManager {
			[Register ("getPushManager", "()Lcom/urbanairship/push/PushManager;", "")]
			get {
				const string __id = "getPushManager.()Lcom/urbanairship/push/PushManager;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Each read wraps the handle Java returns, and a null result gives null.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.PushManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='getAirshipConfigOptions' and count(parameter)=0]"
		public virtual unsafe global::UrbanAirship.AirshipConfigOptions AirshipConfigOptions {
			[Register ("getAirshipConfigOptions", "()Lcom/urbanairship/AirshipConfigOptions;", "")]
			get {
				const string __id = "getAirshipConfigOptions.()Lcom/urbanairship/AirshipConfigOptions;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.AirshipConfigOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='shared' and count(parameter)=0]"
		[Register ("shared", "()Lcom/urbanairship/UAirship;", "")]
		public static unsafe global::UrbanAirship.UAirship Shared ()
		{
			const string __id = "shared.()Lcom/urbanairship/UAirship;";
			// A static call; a null Java result gives null rather than an exception here.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Java.Lang.Object.GetObject<global::UrbanAirship.UAirship> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='takeOff' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='com.urbanairship.AirshipConfigOptions']]"
		[Register ("takeOff", "(Landroid/app/Application;Lcom/urbanairship/AirshipConfigOptions;)V", "")]
		public static unsafe void TakeOff (global::Android.App.Application application, global::UrbanAirship.AirshipConfigOptions options)
		{
			const string __id = "takeOff.(Landroid/app/Application;Lcom/urbanairship/AirshipConfigOptions;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null application or null options are sent as Java nulls.
				__args [0] = new JniArgumentValue ((application == null) ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue ((options == null) ? IntPtr.Zero : ((global::Java.Lang.Object) options).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps both wrappers alive until the static call has returned, even when it
				// throws.
				global::System.GC.KeepAlive (application);
				global::System.GC.KeepAlive (options);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='UAirship']/method[@name='takeOff' and count(parameter)=3 and parameter[1][@type='android.app.Application'] and parameter[2][@type='com.urbanairship.AirshipConfigOptions'] and parameter[3][@type='com.urbanairship.UAirship.OnReadyCallback']]"
		[Register ("takeOff", "(Landroid/app/Application;Lcom/urbanairship/AirshipConfigOptions;Lcom/urbanairship/UAirship$OnReadyCallback;)V", "")]
		public static unsafe void TakeOff (global::Android.App.Application application, global::UrbanAirship.AirshipConfigOptions options, global::UrbanAirship.UAirship.IOnReadyCallback readyCallback)
		{
			const string __id = "takeOff.(Landroid/app/Application;Lcom/urbanairship/AirshipConfigOptions;Lcom/urbanairship/UAirship$OnReadyCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((application == null) ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue ((options == null) ? IntPtr.Zero : ((global::Java.Lang.Object) options).Handle);
				// The callback must be a Java.Lang.Object to have a handle, otherwise the cast
				// throws InvalidCastException; OnReadyCallbackImplementor meets this.
				__args [2] = new JniArgumentValue ((readyCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) readyCallback).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (application);
				global::System.GC.KeepAlive (options);
				// This method keeps the callback wrapper alive only until the call returns.
				global::System.GC.KeepAlive (readyCallback);
			}
		}

		/// <summary>
		/// Takes off with a delegate as the ready callback.
		/// </summary>
		public static void TakeOff (global::Android.App.Application application, global::UrbanAirship.AirshipConfigOptions options, Action<global::UrbanAirship.UAirship> readyCallback)
		{
			// A null delegate maps to a null IOnReadyCallback, so the call behaves like the
			// three-argument overload given null; otherwise a new implementor wraps the delegate.
			TakeOff (application, options, readyCallback == null ? null : new OnReadyCallbackImplementor (readyCallback));
		}
	}
}
