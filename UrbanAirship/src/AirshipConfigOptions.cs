/*
 * Lets .NET code assemble Airship configuration through the Java builder. A Builder is made with
 * its public constructor; each setter forwards one value to the matching Java setter and wraps the
 * Builder that Java returns, so calls can be chained. Build then asks Java for the finished
 * AirshipConfigOptions and wraps it. String setters go through SetString, boolean ones through
 * SetBoolean, and SetNotificationIcon passes an int the same way. Every call on Builder is
 * nonvirtual, aimed at the Java Builder class itself.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipConfigOptions']"
	[global::Android.Runtime.Register ("com/urbanairship/AirshipConfigOptions", DoNotGenerateAcw=true)]
	public partial class AirshipConfigOptions : global::Java.Lang.Object {
		/// <summary>
		/// Lookup of the Java options class, separate from the nested Builder's own lookup.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/AirshipConfigOptions", typeof (AirshipConfigOptions));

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
		/// Wraps an existing Java options object, the way Build's result is wrapped.
		/// </summary>
		protected AirshipConfigOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipConfigOptions.Builder']"
		[global::Android.Runtime.Register ("com/urbanairship/AirshipConfigOptions$Builder", DoNotGenerateAcw=true)]
		public sealed partial class Builder : global::Java.Lang.Object {
			/// <summary>
			/// The nested class name uses $ to join outer and inner Java class, as JNI requires.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/AirshipConfigOptions$Builder", typeof (Builder));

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
			/// Wraps an existing Java Builder; GetObject in the setters can use it when Java
			/// returns a Builder that has no managed wrapper yet.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Passing IntPtr.Zero leaves the base without a Java object so this constructor can
			/// create one.
			/// </summary>
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A Handle already set means a Java object exists for this instance, so creating
				// another would leave two; return early.
				if (Handle != IntPtr.Zero)
					return;
				// StartCreateInstance allocates the Java object, SetHandle takes over the local
				// reference it returns, and FinishCreateInstance then runs the Java no-argument
				// constructor on it; the three steps must run in this order.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			/// <summary>
			/// Shared body of the string setters; __id is the Java method name and JNI signature
			/// joined by a dot, as each setter below passes it.
			/// </summary>
			unsafe Builder SetString (string __id, string value)
			{
				// Makes a Java string from value as a local reference; the finally block deletes
				// it whether the call returns or throws, so repeated setters don't pile up local
				// references.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// GetObject wraps the returned Builder handle, reusing an existing managed
					// wrapper where the runtime has one, and takes over the local reference.
					return global::Java.Lang.Object.GetObject<Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Same as SetString for a boolean, which JNI passes by value, so there is no reference
			/// to delete.
			/// </summary>
			unsafe Builder SetBoolean (string __id, bool value)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Each setter is a one-line forward; its id string must match the Register signature
			/// exactly or the Java method lookup fails at run time.
			/// </summary>
			[Register ("setDevelopmentAppKey", "(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetDevelopmentAppKey (string value) => SetString ("setDevelopmentAppKey.(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			[Register ("setDevelopmentAppSecret", "(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetDevelopmentAppSecret (string value) => SetString ("setDevelopmentAppSecret.(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			[Register ("setProductionAppKey", "(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetProductionAppKey (string value) => SetString ("setProductionAppKey.(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			[Register ("setProductionAppSecret", "(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetProductionAppSecret (string value) => SetString ("setProductionAppSecret.(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			[Register ("setFcmSenderId", "(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetFcmSenderId (string value) => SetString ("setFcmSenderId.(Ljava/lang/String;)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			/// <summary>
			/// "Z" in the signature is the Java boolean parameter that SetBoolean passes.
			/// </summary>
			[Register ("setInProduction", "(Z)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetInProduction (bool value) => SetBoolean ("setInProduction.(Z)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			[Register ("setAutoLaunchApplication", "(Z)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetAutoLaunchApplication (bool value) => SetBoolean ("setAutoLaunchApplication.(Z)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			[Register ("setChannelCreationDelayEnabled", "(Z)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public Builder SetChannelCreationDelayEnabled (bool value) => SetBoolean ("setChannelCreationDelayEnabled.(Z)Lcom/urbanairship/AirshipConfigOptions$Builder;", value);

			/// <summary>
			/// Written out like SetBoolean but for an int; "I" in the signature is a Java int,
			/// passed as is with no check here.
			/// </summary>
			[Register ("setNotificationIcon", "(I)Lcom/urbanairship/AirshipConfigOptions$Builder;", "")]
			public unsafe Builder SetNotificationIcon (int value)
			{
				const string __id = "setNotificationIcon.(I)Lcom/urbanairship/AirshipConfigOptions$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// No arguments, so null stands in for the argument array; the returned options object
			/// is wrapped and its local reference taken over.
			/// </summary>
			[Register ("build", "()Lcom/urbanairship/AirshipConfigOptions;", "")]
			public unsafe global::UrbanAirship.AirshipConfigOptions Build ()
			{
				const string __id = "build.()Lcom/urbanairship/AirshipConfigOptions;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::UrbanAirship.AirshipConfigOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
