/*
 * Wraps three Java push objects so managed code can read them. A notification record yields its
 * message and its integer id, a button record has no members of its own, and a message exposes its
 * payload Bundle and its alert text. Each property calls the Java getter through JNI and converts
 * the result, so every read crosses into Java rather than reading managed state. None of the three
 * has a public constructor, so instances only arise from Java handles the runtime wraps, such as
 * the PushMessage returned by Message.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Push {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push']/class[@name='NotificationInfo']"
	[global::Android.Runtime.Register ("com/urbanairship/push/NotificationInfo", DoNotGenerateAcw=true)]
	public partial class NotificationInfo : global::Java.Lang.Object {
		/// <summary>
		/// Caches the Java class and its method IDs, looked up by the "name.signature" strings used
		/// in the getters below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/NotificationInfo", typeof (NotificationInfo));

		/// <summary>
		/// Returning this type's own members makes member lookups by the base class resolve against
		/// the Java class named above.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says whether this wrapper
		/// takes over the given reference.
		/// </summary>
		protected NotificationInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='NotificationInfo']/method[@name='getMessage' and count(parameter)=0]"
		public virtual unsafe global::UrbanAirship.Push.PushMessage Message {
			[Register ("getMessage", "()Lcom/urbanairship/push/PushMessage;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getMessage.()Lcom/urbanairship/push/PushMessage;", this, null);
				// TransferLocalRef hands the call's local reference to the returned wrapper; a
				// null Java result comes back as null.
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.Push.PushMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='NotificationInfo']/method[@name='getNotificationId' and count(parameter)=0]"
		public virtual unsafe int NotificationId {
			[Register ("getNotificationId", "()I", "")]
			get {
				// The int comes straight from Java, and no range is enforced here.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getNotificationId.()I", this, null);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push']/class[@name='NotificationActionButtonInfo']"
	[global::Android.Runtime.Register ("com/urbanairship/push/NotificationActionButtonInfo", DoNotGenerateAcw=true)]
	public partial class NotificationActionButtonInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/NotificationActionButtonInfo", typeof (NotificationActionButtonInfo));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Only the handle constructor exists, so this type can be received from Java but not
		/// created from managed code.
		/// </summary>
		protected NotificationActionButtonInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushMessage']"
	[global::Android.Runtime.Register ("com/urbanairship/push/PushMessage", DoNotGenerateAcw=true)]
	public partial class PushMessage : global::Java.Lang.Object, global::Android.OS.IParcelable {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/push/PushMessage", typeof (PushMessage));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected PushMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushMessage']/method[@name='getPushBundle' and count(parameter)=0]"
		public virtual unsafe global::Android.OS.Bundle PushBundle {
			[Register ("getPushBundle", "()Landroid/os/Bundle;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPushBundle.()Landroid/os/Bundle;", this, null);
				// Each read wraps the handle Java returns; a null bundle gives null.
				return global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.push']/class[@name='PushMessage']/method[@name='getAlert' and count(parameter)=0]"
		public virtual unsafe string Alert {
			[Register ("getAlert", "()Ljava/lang/String;", "")]
			get {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAlert.()Ljava/lang/String;", this, null);
				// GetString copies the Java string into a .NET string and releases the local
				// reference; a null alert gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
