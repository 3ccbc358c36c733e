/*
 * Binds the Java Airship channel to .NET and adds .NET events on top of its listener.
 * AirshipChannel extends the AirshipComponent wrapper, reads the channel Id and forwards
 * EnableChannelCreation, UpdateRegistration and listener add and remove as virtual JNI calls. The
 * ChannelCreated and ChannelUpdated events share one IAirshipChannelListenerImplementor held by a
 * weak reference: the first handler added creates and registers it through AddChannelListener, and
 * once removals leave it with no handlers it is unregistered through RemoveChannelListener. The
 * implementor turns each Java callback into the matching event with the channel string as P0.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Channel {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AirshipChannel']"
	[global::Android.Runtime.Register ("com/urbanairship/channel/AirshipChannel", DoNotGenerateAcw=true)]
	public partial class AirshipChannel : global::UrbanAirship.AirshipComponent {
		/// <summary>
		/// Lookup of the Java channel class, separate from the AirshipComponent base lookup.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/channel/AirshipChannel", typeof (AirshipChannel));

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
		/// Wraps an existing Java channel; the reference is passed on to the AirshipComponent
		/// constructor.
		/// </summary>
		protected AirshipChannel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AirshipChannel']/method[@name='getId' and count(parameter)=0]"
		public virtual unsafe string Id {
			[Register ("getId", "()Ljava/lang/String;", "")]
			get {
				// No arguments, returns a Java String.
				const string __id = "getId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converts the returned Java string to a .NET string and releases the local
				// reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AirshipChannel']/method[@name='enableChannelCreation' and count(parameter)=0]"
		[Register ("enableChannelCreation", "()V", "")]
		public virtual unsafe void EnableChannelCreation ()
		{
			// Virtual so an override in a Java subclass runs; no arguments and no result.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableChannelCreation.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AirshipChannel']/method[@name='updateRegistration' and count(parameter)=0]"
		[Register ("updateRegistration", "()V", "")]
		public virtual unsafe void UpdateRegistration ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("updateRegistration.()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AirshipChannel']/method[@name='addChannelListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.channel.AirshipChannelListener']]"
		[Register ("addChannelListener", "(Lcom/urbanairship/channel/AirshipChannelListener;)V", "")]
		public virtual unsafe void AddChannelListener (global::UrbanAirship.Channel.IAirshipChannelListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is passed to Java as a null reference instead of failing here.
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addChannelListener.(Lcom/urbanairship/channel/AirshipChannelListener;)V", this, __args);
			} finally {
				// Keeps the managed listener from being collected until the JNI call has returned,
				// since only its raw handle was passed.
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.channel']/class[@name='AirshipChannel']/method[@name='removeChannelListener' and count(parameter)=1 and parameter[1][@type='com.urbanairship.channel.AirshipChannelListener']]"
		[Register ("removeChannelListener", "(Lcom/urbanairship/channel/AirshipChannelListener;)V", "")]
		public virtual unsafe void RemoveChannelListener (global::UrbanAirship.Channel.IAirshipChannelListener listener)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeChannelListener.(Lcom/urbanairship/channel/AirshipChannelListener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Holds the implementor shared by both events; being weak, this field alone does not keep
		/// it alive, and EventHelper makes a new one when the reference holds none.
		/// </summary>
		WeakReference weak_implementor_AddChannelListener;

		public event EventHandler<ChannelCreatedEventArgs> ChannelCreated {
			add {
				// EventHelper reuses the implementor in the weak reference, or creates one with
				// __CreateIAirshipChannelListenerImplementor and registers it with
				// AddChannelListener, then adds the handler to OnChannelCreatedHandler.
				global::Java.Interop.EventHelper.AddEventHandler<global::UrbanAirship.Channel.IAirshipChannelListener, global::UrbanAirship.Channel.IAirshipChannelListenerImplementor> (
						ref weak_implementor_AddChannelListener,
						__CreateIAirshipChannelListenerImplementor,
						AddChannelListener,
						__h => __h.OnChannelCreatedHandler += value);
			}
			remove {
				// Removes the handler, then unregisters the implementor with RemoveChannelListener
				// only if __IsEmpty finds no handler of either event left; a ChannelUpdated
				// handler keeps it registered.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::UrbanAirship.Channel.IAirshipChannelListener, global::UrbanAirship.Channel.IAirshipChannelListenerImplementor> (
						ref weak_implementor_AddChannelListener,
						global::UrbanAirship.Channel.IAirshipChannelListenerImplementor.__IsEmpty,
						__v => RemoveChannelListener (__v),
						__h => __h.OnChannelCreatedHandler -= value);
			}
		}

		public event EventHandler<ChannelUpdatedEventArgs> ChannelUpdated {
			add {
				// Same path as ChannelCreated but on OnChannelUpdatedHandler, so subscribing to
				// both events still registers a single Java listener.
				global::Java.Interop.EventHelper.AddEventHandler<global::UrbanAirship.Channel.IAirshipChannelListener, global::UrbanAirship.Channel.IAirshipChannelListenerImplementor> (
						ref weak_implementor_AddChannelListener,
						__CreateIAirshipChannelListenerImplementor,
						AddChannelListener,
						__h => __h.OnChannelUpdatedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::UrbanAirship.Channel.IAirshipChannelListener, global::UrbanAirship.Channel.IAirshipChannelListenerImplementor> (
						ref weak_implementor_AddChannelListener,
						global::UrbanAirship.Channel.IAirshipChannelListenerImplementor.__IsEmpty,
						__v => RemoveChannelListener (__v),
						__h => __h.OnChannelUpdatedHandler -= value);
			}
		}

		global::UrbanAirship.Channel.IAirshipChannelListenerImplementor __CreateIAirshipChannelListenerImplementor ()
		{
			// This channel becomes the sender of every event raised.
			return new global::UrbanAirship.Channel.IAirshipChannelListenerImplementor (this);
		}
	}

	public partial class ChannelCreatedEventArgs : global::System.EventArgs {
		public ChannelCreatedEventArgs (string p0)
		{
			this.p0 = p0;
		}

		string p0;
		public string P0 {
			get { return p0; }
		}
	}

	public partial class ChannelUpdatedEventArgs : global::System.EventArgs {
		public ChannelUpdatedEventArgs (string p0)
		{
			this.p0 = p0;
		}

		string p0;
		public string P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/urbanairship/channel/AirshipChannelListenerImplementor")]
	internal sealed partial class IAirshipChannelListenerImplementor : global::Java.Lang.Object, IAirshipChannelListener {
		/// <summary>
		/// Passed as the sender of each event; set once in the constructor.
		/// </summary>
		object sender;

		public IAirshipChannelListenerImplementor (object sender)
			: base (global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/channel/AirshipChannelListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			// Runs the Java constructor on the object the base call created before the sender is
			// stored.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<ChannelCreatedEventArgs> OnChannelCreatedHandler;

		public void OnChannelCreated (string p0)
		{
			// Copies the delegate before the null check so a concurrent removal can't leave a null
			// to call; with no handler the callback is dropped.
			var __h = OnChannelCreatedHandler;
			if (__h != null)
				__h (sender, new ChannelCreatedEventArgs (p0));
		}

		public EventHandler<ChannelUpdatedEventArgs> OnChannelUpdatedHandler;

		public void OnChannelUpdated (string p0)
		{
			var __h = OnChannelUpdatedHandler;
			if (__h != null)
				__h (sender, new ChannelUpdatedEventArgs (p0));
		}

		internal static bool __IsEmpty (IAirshipChannelListenerImplementor value)
		{
			// Both handler fields must be null, so the shared listener stays registered while
			// either event has a subscriber.
			return value.OnChannelCreatedHandler == null && value.OnChannelUpdatedHandler == null;
		}
	}
}
