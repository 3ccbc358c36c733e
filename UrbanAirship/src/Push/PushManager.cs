/*
 * Wraps the Java push manager, so managed code can read and set whether user notifications are on,
 * swap the notification provider, and add or remove notification listeners. On top of the listener
 * calls it offers five .NET events that share one listener object. The first handler added creates
 * an INotificationListenerImplementor, registers it with AddNotificationListener and keeps it in
 * weak_implementor_AddNotificationListener, and later handlers attach to that same object. Once
 * removals leave it with no handlers, it is unregistered with RemoveNotificationListener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushManager']"
	[global::Android.Runtime.Register ("com/urbanairship/push/PushManager", DoNotGenerateAcw=true)]
	public partial class PushManager : global::UrbanAirship.AirshipComponent {
		/// <summary>
		/// Caches the Java class and method IDs, keyed by the "name.signature" strings below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/PushManager", typeof (PushManager));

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

		protected PushManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushManager']/method[@name='getUserNotificationsEnabled' and count(parameter)=0]"
		public virtual unsafe bool UserNotificationsEnabled {
			[Register ("getUserNotificationsEnabled", "()Z", "")]
			get {
				// Read from Java on every access, so it also reflects changes made by Java code.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("getUserNotificationsEnabled.()Z", this, null);
			}
			[Register ("setUserNotificationsEnabled", "(Z)V", "")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is passed as a Java boolean.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setUserNotificationsEnabled.(Z)V", this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushManager']/method[@name='getNotificationProvider' and count(parameter)=0]"
		public virtual unsafe global::UrbanAirship.Push.Notifications.INotificationProvider NotificationProvider {
			[Register ("getNotificationProvider", "()Lcom/urbanairship/push/notifications/NotificationProvider;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getNotificationProvider.()Lcom/urbanairship/push/notifications/NotificationProvider;", this, null);
				// Typed as the interface; GetObject finds or makes a managed wrapper for the Java
				// provider, and a null result gives null.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.Notifications.INotificationProvider> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setNotificationProvider", "(Lcom/urbanairship/push/notifications/NotificationProvider;)V", "")]
			set {
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null provider is sent as a Java null; the cast throws InvalidCastException
					// for an INotificationProvider that is not a Java.Lang.Object, because only
					// those carry a Java handle.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setNotificationProvider.(Lcom/urbanairship/push/notifications/NotificationProvider;)V", this, __args);
				} finally {
					// Keeps the provider wrapper alive until the setter call has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushManager']/method[@name='addNotificationListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.push.NotificationListener']]"
		[Register ("addNotificationListener", "(Lcom/urbanairship/push/NotificationListener;)V", "")]
		public virtual unsafe void AddNotificationListener (global::UrbanAirship.Push.INotificationListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same cast rule as the provider setter: a listener that is not a Java.Lang.Object
				// throws InvalidCastException, and a null listener is sent as a Java null.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addNotificationListener.(Lcom/urbanairship/push/NotificationListener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushManager']/method[@name='removeNotificationListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.push.NotificationListener']]"
		[Register ("removeNotificationListener", "(Lcom/urbanairship/push/NotificationListener;)V", "")]
		public virtual unsafe void RemoveNotificationListener (global::UrbanAirship.Push.INotificationListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeNotificationListener.(Lcom/urbanairship/push/NotificationListener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Weak reference to the single implementor shared by all five events; it is set when the
		/// first handler is added and cleared when the last one is removed.
		/// </summary>
		WeakReference weak_implementor_AddNotificationListener;

		void AddNotificationHandler (Action<global::UrbanAirship.Push.INotificationListenerImplementor> add)
		{
			// EventHelper reuses the implementor if the weak reference still holds it; otherwise
			// it runs the factory and registers the new object once with AddNotificationListener.
			// Either way, it then applies add to that object.
			global::Java.Interop.EventHelper.AddEventHandler<global::UrbanAirship.Push.INotificationListener, global::UrbanAirship.Push.INotificationListenerImplementor> (
					ref weak_implementor_AddNotificationListener,
					() => new global::UrbanAirship.Push.INotificationListenerImplementor (this),
					AddNotificationListener,
					add);
		}

		void RemoveNotificationHandler (Action<global::UrbanAirship.Push.INotificationListenerImplementor> remove)
		{
			// After remove runs, __IsEmpty checks whether any handler is left on the implementor;
			// only then is it unregistered through RemoveNotificationListener and the weak
			// reference dropped.
			global::Java.Interop.EventHelper.RemoveEventHandler<global::UrbanAirship.Push.INotificationListener, global::UrbanAirship.Push.INotificationListenerImplementor> (
					ref weak_implementor_AddNotificationListener,
					global::UrbanAirship.Push.INotificationListenerImplementor.__IsEmpty,
					__v => RemoveNotificationListener (__v),
					remove);
		}

		/// <summary>
		/// Each event adds or removes its delegate on the matching handler of the shared
		/// implementor; for example, subscribing to both NotificationOpened and NotificationPosted
		/// registers one Java listener, not two.
		/// </summary>
		public event EventHandler<NotificationBackgroundActionEventArgs> NotificationBackgroundAction {
			add { AddNotificationHandler (__h => __h.OnNotificationBackgroundActionHandler += value); }
			remove { RemoveNotificationHandler (__h => __h.OnNotificationBackgroundActionHandler -= value); }
		}

		public event EventHandler<NotificationDismissedEventArgs> NotificationDismissed {
			add { AddNotificationHandler (__h => __h.OnNotificationDismissedHandler += value); }
			remove { RemoveNotificationHandler (__h => __h.OnNotificationDismissedHandler -= value); }
		}

		public event EventHandler<NotificationForegroundActionEventArgs> NotificationForegroundAction {
			add { AddNotificationHandler (__h => __h.OnNotificationForegroundActionHandler += value); }
			remove { RemoveNotificationHandler (__h => __h.OnNotificationForegroundActionHandler -= value); }
		}

		public event EventHandler<NotificationOpenedEventArgs> NotificationOpened {
			add { AddNotificationHandler (__h => __h.OnNotificationOpenedHandler += value); }
			remove { RemoveNotificationHandler (__h => __h.OnNotificationOpenedHandler -= value); }
		}

		public event EventHandler<NotificationPostedEventArgs> NotificationPosted {
			add { AddNotificationHandler (__h => __h.OnNotificationPostedHandler += value); }
			// Removing the last NotificationPosted handler unregisters the listener only if the
			// other four events have no handlers either.
			remove { RemoveNotificationHandler (__h => __h.OnNotificationPostedHandler -= value); }
		}
	}
}
