/*
 * Exposes a Java notification provider class to C# so that it can be constructed, called and
 * subclassed from managed code. The public constructor builds the matching Java object through JNI
 * and binds its handle to this wrapper. OnBindContentView forwards managed calls to the Java
 * method. When Java invokes onBindContentView, the registered handler routes the call through
 * n_OnBindContentView to the managed virtual method, so a C# override runs. All JNI lookups go
 * through the shared static _members table, and the callback delegate is cached in a static field.
 */
using System;
using System.Runtime.CompilerServices;


using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push.Notifications {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='CustomLayoutNotificationProvider']"
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/CustomLayoutNotificationProvider", DoNotGenerateAcw=true)]
	public class CustomLayoutNotificationProvider : global::UrbanAirship.Push.Notifications.AirshipNotificationProvider {

		/// <summary>
		/// Holds the callback delegate once it has been built, so later lookups reuse it instead of
		/// wrapping the method again.
		/// </summary>
		static Delegate cb_onBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on OnBindContentView names this method, and the runtime calls it
		/// to get the delegate that Java calls of onBindContentView are sent to.
		/// </summary>
		static Delegate GetOnBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_Handler ()
		{
			if (cb_onBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_ == null)
				cb_onBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_);
			return cb_onBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_;
		}

		/// <summary>
		/// Turns the three raw JNI handles into managed wrappers with DoNotTransfer, so the Java
		/// side keeps its references. It then calls the virtual method, so an override in a managed
		/// subclass is the code that runs.
		/// </summary>
		static void n_OnBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contentView, IntPtr native_arguments)
		{
			global::UrbanAirship.Push.Notifications.CustomLayoutNotificationProvider __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.CustomLayoutNotificationProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Widget.RemoteViews contentView = global::Java.Lang.Object.GetObject<global::Android.Widget.RemoteViews> (native_contentView, JniHandleOwnership.DoNotTransfer);
			global::UrbanAirship.Push.Notifications.NotificationArguments arguments = global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.NotificationArguments> (native_arguments, JniHandleOwnership.DoNotTransfer);
			__this.OnBindContentView (contentView, arguments);
		}
#pragma warning restore 0169

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the base class the Java class and managed type
		/// that this wrapper's member lookups are resolved against.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The shared member table, keyed by the Java class name and tied to this managed type,
		/// used by every JNI call in this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/notifications/CustomLayoutNotificationProvider", typeof (CustomLayoutNotificationProvider));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Wraps a Java object that already exists. The transfer value decides whether the wrapper
		/// takes ownership of the handle.
		/// </summary>
		protected CustomLayoutNotificationProvider (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='CustomLayoutNotificationProvider']/constructor[@name='CustomLayoutNotificationProvider' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.urbanairship.AirshipConfigOptions'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/urbanairship/AirshipConfigOptions;I)V", "")]
		public unsafe CustomLayoutNotificationProvider (global::Android.Content.Context context, global::UrbanAirship.AirshipConfigOptions configOptions, int layoutId) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached, a Java object exists for this instance, so creating
			// another one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null argument is passed to Java as a null reference (IntPtr.Zero).
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((configOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) configOptions).Handle);
				__args [2] = new JniArgumentValue (layoutId);
				// Passing GetType() lets a managed subclass get a Java object of its own
				// registered type. The handle is attached between the start and finish steps, so
				// the object is bound to this wrapper before construction completes.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/AirshipConfigOptions;I)V", GetType (), __args);
				// TransferLocalRef makes the wrapper take over the local reference returned by the
				// start step.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lcom/urbanairship/AirshipConfigOptions;I)V", this, __args);
			} finally {
				// Keeps the managed arguments reachable until the JNI calls return, so their
				// handles stay valid during the calls.
				GC.KeepAlive (context);
				GC.KeepAlive (configOptions);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='CustomLayoutNotificationProvider']/method[@name='onBindContentView' and count(parameter)=2 and parameter[1][@type='android.widget.RemoteViews'] and parameter[2][@type='com.urbanairship.push.notifications.NotificationArguments']]"
		[Register ("onBindContentView", "(Landroid/widget/RemoteViews;Lcom/urbanairship/push/notifications/NotificationArguments;)V", "GetOnBindContentView_Landroid_widget_RemoteViews_Lcom_urbanairship_push_notifications_NotificationArguments_Handler")]
		protected virtual unsafe void OnBindContentView (global::Android.Widget.RemoteViews contentView, global::UrbanAirship.Push.Notifications.NotificationArguments arguments)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((contentView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contentView).Handle);
				__args [1] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero : ((global::Java.Lang.Object) arguments).Handle);
				// Sends both handles, or null references for null arguments, to the Java
				// onBindContentView using the signature string that identifies the method.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onBindContentView.(Landroid/widget/RemoteViews;Lcom/urbanairship/push/notifications/NotificationArguments;)V", this, __args);
			} finally {
				// Keeps both arguments alive for the whole duration of the JNI call.
				GC.KeepAlive (contentView);
				GC.KeepAlive (arguments);
			}
		}

	}
}
