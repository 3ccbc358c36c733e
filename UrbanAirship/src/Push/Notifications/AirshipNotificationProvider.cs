/*
 * Wraps the Java notification provider and its argument and result types, so managed code can
 * create a provider, set its default accent color and drive its three steps. The steps follow
 * INotificationProvider: OnCreateNotificationArguments turns a Context and PushMessage into
 * NotificationArguments, OnCreateNotification turns those arguments into a NotificationResult, and
 * OnNotificationCreated receives the built Android Notification with the same arguments. Every
 * call passes its arguments as JNI handles and converts the Java result back, so the work itself
 * happens in the Java class. NotificationArguments and NotificationResult only wrap a handle and
 * have no other members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push.Notifications {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='AirshipNotificationProvider']"
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/AirshipNotificationProvider", DoNotGenerateAcw=true)]
	public partial class AirshipNotificationProvider : global::Java.Lang.Object, global::UrbanAirship.Push.Notifications.INotificationProvider {
		/// <summary>
		/// Caches the Java class and method IDs, keyed by the "name.signature" strings in the calls
		/// below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/notifications/AirshipNotificationProvider", typeof (AirshipNotificationProvider));

		/// <summary>
		/// JNI class handle for this type; new hides the base member of the same name, so lookups
		/// here use this class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the base class tell whether an instance is exactly
		/// this bound type or a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java provider without creating a new one.
		/// </summary>
		protected AirshipNotificationProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='AirshipNotificationProvider']/constructor[@name='AirshipNotificationProvider' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.AirshipConfigOptions']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/urbanairship/AirshipConfigOptions;)V", "")]
		public unsafe AirshipNotificationProvider (global::Android.Content.Context context, global::UrbanAirship.AirshipConfigOptions configOptions) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Signature key of the Java constructor that takes a Context and an
			// AirshipConfigOptions.
			const string __id = "(Landroid/content/Context;Lcom/urbanairship/AirshipConfigOptions;)V";
			// A handle is already set when Java made the object first and the runtime is building
			// its managed peer; creating a second Java object would orphan that one.
			if (Handle != IntPtr.Zero)
				return;
			try {
				// Two argument slots on the stack, one per constructor parameter, gone when the
				// constructor returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context is sent as a Java null rather than failing here.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((configOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) configOptions).Handle);
				// GetType() lets the call tell this type from a managed subclass when choosing
				// which Java class to instantiate.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				// SetHandle comes before FinishCreateInstance, so this wrapper owns the new
				// reference and is the object's peer before construction finishes.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// KeepAlive in finally stops the argument wrappers from being collected, and their
				// Java references released, until the JNI call has returned, even when it throws.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (configOptions);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='AirshipNotificationProvider']/method[@name='getDefaultAccentColor' and count(parameter)=0]"
		public virtual unsafe int DefaultAccentColor {
			[Register ("getDefaultAccentColor", "()I", "")]
			get {
				// Reads the color from the Java object on every access; the int is whatever Java
				// holds, unchecked here.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getDefaultAccentColor.()I", this, null);
			}
			[Register ("setDefaultAccentColor", "(I)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The value goes across as a Java int unchanged.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDefaultAccentColor.(I)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='AirshipNotificationProvider']/method[@name='onCreateNotification' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.push.notifications.NotificationArguments']]"
		[Register ("onCreateNotification", "(Landroid/content/Context;Lcom/urbanairship/push/notifications/NotificationArguments;)Lcom/urbanairship/push/notifications/NotificationResult;", "")]
		public virtual unsafe global::UrbanAirship.Push.Notifications.NotificationResult OnCreateNotification (global::Android.Content.Context context, global::UrbanAirship.Push.Notifications.NotificationArguments arguments)
		{
			// The try/finally only exists so the KeepAlive calls run whether or not the Java call
			// throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero : ((global::Java.Lang.Object) arguments).Handle);
				// The call dispatches virtually on the Java side, so an override in a Java
				// subclass of the provider is the one that runs.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("onCreateNotification.(Landroid/content/Context;Lcom/urbanairship/push/notifications/NotificationArguments;)Lcom/urbanairship/push/notifications/NotificationResult;", this, __args);
				// A null Java result gives null; otherwise the wrapper takes the local reference.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (arguments);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='AirshipNotificationProvider']/method[@name='onCreateNotificationArguments' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.push.PushMessage']]"
		[Register ("onCreateNotificationArguments", "(Landroid/content/Context;Lcom/urbanairship/push/PushMessage;)Lcom/urbanairship/push/notifications/NotificationArguments;", "")]
		public virtual unsafe global::UrbanAirship.Push.Notifications.NotificationArguments OnCreateNotificationArguments (global::Android.Content.Context context, global::UrbanAirship.Push.PushMessage message)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((message == null) ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("onCreateNotificationArguments.(Landroid/content/Context;Lcom/urbanairship/push/PushMessage;)Lcom/urbanairship/push/notifications/NotificationArguments;", this, __args);
				// The returned arguments are what OnCreateNotification and OnNotificationCreated
				// expect for their arguments parameter; a null result gives null.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationArguments> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (message);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='AirshipNotificationProvider']/method[@name='onNotificationCreated' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.app.Notification'] and parameter[3][@type='com.urbanairship.push.notifications.NotificationArguments']]"
		[Register ("onNotificationCreated", "(Landroid/content/Context;Landroid/app/Notification;Lcom/urbanairship/push/notifications/NotificationArguments;)V", "")]
		public virtual unsafe void OnNotificationCreated (global::Android.Content.Context context, global::Android.App.Notification notification, global::UrbanAirship.Push.Notifications.NotificationArguments arguments)
		{
			try {
				// Three slots whose order must match the signature: Context, Notification, then
				// NotificationArguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((notification == null) ? IntPtr.Zero : ((global::Java.Lang.Object) notification).Handle);
				__args [2] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero : ((global::Java.Lang.Object) arguments).Handle);
				// Nothing is returned; a Java exception raised by the callback surfaces here as a
				// managed exception after the finally block runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onNotificationCreated.(Landroid/content/Context;Landroid/app/Notification;Lcom/urbanairship/push/notifications/NotificationArguments;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (notification);
				global::System.GC.KeepAlive (arguments);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='NotificationArguments']"
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/NotificationArguments", DoNotGenerateAcw=true)]
	public partial class NotificationArguments : global::Java.Lang.Object {
		/// <summary>
		/// Caches the Java class for a type used only as a handle between the provider calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/notifications/NotificationArguments", typeof (NotificationArguments));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Only the handle constructor exists, so arguments come from
		/// OnCreateNotificationArguments, not from managed code.
		/// </summary>
		protected NotificationArguments (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='NotificationResult']"
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/NotificationResult", DoNotGenerateAcw=true)]
	public partial class NotificationResult : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/notifications/NotificationResult", typeof (NotificationResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Only the handle constructor exists, so results come from OnCreateNotification.
		/// </summary>
		protected NotificationResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
