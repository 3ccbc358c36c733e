using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']"
	[global::Android.Runtime.Register ("com/elnonix/UAirship", DoNotGenerateAcw=true)]
	public partial class UAirship : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/UAirship", typeof (UAirship));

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

		protected UAirship (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.elnonix']/interface[@name='UAirship.OnReadyCallback']"
		[Register ("com/elnonix/UAirship$OnReadyCallback", "", "ElnoNix.UAirship/IOnReadyCallbackInvoker")]
		public partial interface IOnReadyCallback : IJavaObject, IJavaPeerable {
			[Register ("onAirshipReady", "(Lcom/elnonix/UAirship;)V", "GetOnAirshipReady_Lcom_elnonix_UAirship_Handler:ElnoNix.UAirship/IOnReadyCallbackInvoker, AirshipBindings.Android.Core")]
			void OnAirshipReady (global::ElnoNix.UAirship airship);
		}

		/// <summary>
		/// Hands the ready callback to a managed delegate.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/elnonix/UAirship_OnReadyCallbackImplementor")]
		internal sealed class OnReadyCallbackImplementor : global::Java.Lang.Object, IOnReadyCallback {
			readonly Action<global::ElnoNix.UAirship> handler;

			public OnReadyCallbackImplementor (Action<global::ElnoNix.UAirship> handler)
			{
				this.handler = handler;
			}

			public void OnAirshipReady (global::ElnoNix.UAirship airship)
			{
				handler?.Invoke (airship);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='isFlying' and count(parameter)=0]"
		public static unsafe bool IsFlying {
			[Register ("isFlying", "()Z", "")]
			get {
				const string __id = "isFlying.()Z";
				return _members.StaticMethods.InvokeBooleanMethod (__id, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='getChannel' and count(parameter)=0]"
		public virtual unsafe global::ElnoNix.Channel.AirshipChannel Channel {
			[Register ("getChannel", "()Lcom/elnonix/channel/AirshipChannel;", "")]
			get {
				const string __id = "getChannel.()Lcom/elnonix/channel/AirshipChannel;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::ElnoNix.Channel.AirshipChannel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='getPushManager' and count(parameter)=0]"
		public virtual unsafe global::ElnoNix.Push.PushManager PushManager {
			[Register ("getPushManager", "()Lcom/elnonix/push/PushManager;", "")]
			get {
				const string __id = "getPushManager.()Lcom/elnonix/push/PushManager;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::ElnoNix.Push.PushManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='getAirshipConfigOptions' and count(parameter)=0]"
		public virtual unsafe global::ElnoNix.AirshipConfigOptions AirshipConfigOptions {
			[Register ("getAirshipConfigOptions", "()Lcom/elnonix/AirshipConfigOptions;", "")]
			get {
				const string __id = "getAirshipConfigOptions.()Lcom/elnonix/AirshipConfigOptions;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::ElnoNix.AirshipConfigOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='shared' and count(parameter)=0]"
		[Register ("shared", "()Lcom/elnonix/UAirship;", "")]
		public static unsafe global::ElnoNix.UAirship Shared ()
		{
			const string __id = "shared.()Lcom/elnonix/UAirship;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Java.Lang.Object.GetObject<global::ElnoNix.UAirship> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='takeOff' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='com.elnonix.AirshipConfigOptions']]"
		[Register ("takeOff", "(Landroid/app/Application;Lcom/elnonix/AirshipConfigOptions;)V", "")]
		public static unsafe void TakeOff (global::Android.App.Application application, global::ElnoNix.AirshipConfigOptions options)
		{
			const string __id = "takeOff.(Landroid/app/Application;Lcom/elnonix/AirshipConfigOptions;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((application == null) ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue ((options == null) ? IntPtr.Zero : ((global::Java.Lang.Object) options).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (application);
				global::System.GC.KeepAlive (options);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix']/class[@name='UAirship']/method[@name='takeOff' and count(parameter)=3 and parameter[1][@type='android.app.Application'] and parameter[2][@type='com.elnonix.AirshipConfigOptions'] and parameter[3][@type='com.elnonix.UAirship.OnReadyCallback']]"
		[Register ("takeOff", "(Landroid/app/Application;Lcom/elnonix/AirshipConfigOptions;Lcom/elnonix/UAirship$OnReadyCallback;)V", "")]
		public static unsafe void TakeOff (global::Android.App.Application application, global::ElnoNix.AirshipConfigOptions options, global::ElnoNix.UAirship.IOnReadyCallback readyCallback)
		{
			const string __id = "takeOff.(Landroid/app/Application;Lcom/elnonix/AirshipConfigOptions;Lcom/elnonix/UAirship$OnReadyCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((application == null) ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
				__args [1] = new JniArgumentValue ((options == null) ? IntPtr.Zero : ((global::Java.Lang.Object) options).Handle);
				__args [2] = new JniArgumentValue ((readyCallback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) readyCallback).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (application);
				global::System.GC.KeepAlive (options);
				global::System.GC.KeepAlive (readyCallback);
			}
		}

		/// <summary>
		/// Takes off with a delegate as the ready callback.
		/// </summary>
		public static void TakeOff (global::Android.App.Application application, global::ElnoNix.AirshipConfigOptions options, Action<global::ElnoNix.UAirship> readyCallback)
		{
			TakeOff (application, options, readyCallback == null ? null : new OnReadyCallbackImplementor (readyCallback));
		}
	}
}
