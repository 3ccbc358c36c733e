/*
 * Brings the Java device-info action class and its nested predicate class into C# through JNI. The
 * action's Perform and the predicate's Apply each pass a managed ActionArguments to Java as a
 * handle, invoke the Java method, and convert the result: a wrapped ActionResult for Perform and a
 * plain bool for Apply. Going the other way, Java reaches managed overrides through the cached
 * delegates returned by the handler methods named in the Register attributes. Each type resolves
 * all of this through its own static _members table.
 */
using Android.Runtime;
using System;
using Java.Interop;
using UrbanAirship.Actions;
using UrbanAirship.Util;

namespace UrbanAirship.Actions
{
	/// <summary>
	/// Action that fetches the device's channel id, named user, push opt-in, location state and tags.
	/// </summary>
	/// <remarks><para>Keys: <para><c>channel_id</c> device's channel id</para><para><c>push_opt_in</c> if push is opted in</para><para><c>named_user</c> device's named user</para><para><c>location_enabled</c> if location is enabled</para><para><c>tags</c> device's tags</para></para><para>Expected argument values: none</para></remarks>
	[global::Android.Runtime.Register("com/urbanairship/actions/FetchDeviceInfoAction", DoNotGenerateAcw = true)]
	public class FetchDeviceInfoAction : global::UrbanAirship.Actions.Action {
		/// <summary>
		/// Channel ID key in the result
		/// </summary>
		[global::Android.Runtime.Register ("CHANNEL_ID_KEY")]
		public const string ChannelIdKey = "channel_id";

		/// <summary>
		/// Default name for the registry entry.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_NAME")]
		public const string DefaultRegistryName = "fetch_device_info";

		/// <summary>
		/// Default short name for the registry entry.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_SHORT_NAME")]
		public const string DefaultRegistryShortName = "^fdi";

		/// <summary>
		/// Location enabled key in the result.
		/// </summary>
		[global::Android.Runtime.Register ("LOCATION_ENABLED_KEY")]
		public const string LocationEnabledKey = "location_enabled";

		/// <summary>
		/// Named User ID key in the result
		/// </summary>
		[global::Android.Runtime.Register ("NAMED_USER_ID_KEY")]
		public const string NamedUserIdKey = "named_user";

		/// <summary>
		/// Push opt in key in the result.
		/// </summary>
		[global::Android.Runtime.Register ("PUSH_OPT_IN_KEY")]
		public const string PushOptInKey = "push_opt_in";

		/// <summary>
		/// Tags key in the result
		/// </summary>
		[global::Android.Runtime.Register ("TAGS_KEY")]
		public const string TagsKey = "tags";

		/// <summary>
		/// Reads the JNI class handle from _members. Because it is a static property, it needs no
		/// instance.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Makes base-class JNI lookups use this class's members rather than the parent Action's.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the exact Java class this wrapper is bound to, taken from the same table as
		/// ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected FetchDeviceInfoAction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe FetchDeviceInfoAction () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when this managed object is being attached to a Java instance that
			// already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {

				JniObjectReference o;
				// Allocates the Java object for the runtime type, which may be a managed subclass,
				// without yet running a constructor.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		static Delegate cb_perform_Lcom_urbanairship_actions_ActionArguments_;
#pragma warning disable 0169
		static Delegate GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler ()
		{
			// The first request creates the delegate around n_Perform. After that the cached one
			// is returned.
			if (cb_perform_Lcom_urbanairship_actions_ActionArguments_ == null)
				cb_perform_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Perform_Lcom_urbanairship_actions_ActionArguments_);
			return cb_perform_Lcom_urbanairship_actions_ActionArguments_;
		}

		/// <summary>
		/// Java passes its own references here, so they are wrapped with DoNotTransfer and remain
		/// Java's to release.
		/// </summary>
		static IntPtr n_Perform_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
		{
			var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.FetchDeviceInfoAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var arguments = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.ActionArguments> (native_arguments, JniHandleOwnership.DoNotTransfer);
			// The managed ActionResult is converted to a new local JNI reference, which is what
			// the Java caller receives.
			return JNIEnv.ToLocalJniHandle (__this.Perform (arguments));
		}
#pragma warning restore 0169

		/// <summary>
		/// Performs the action using the provided <c>ActionArguments</c> described in <see cref="!:ActionArguments"></see>.
		/// </summary>
		/// <returns>The action result.</returns>
		/// <param name="arguments">Action's arguments.</param>
		[global::Android.Runtime.Register ("perform", "(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", "GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler")]
		public override unsafe global::UrbanAirship.Actions.ActionResult Perform (global::UrbanAirship.Actions.ActionArguments arguments)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero :  ((global::Java.Lang.Object) arguments).Handle);
				// Calls Java's perform virtually, using the dot-joined name and signature key.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("perform.(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", this, __args);
				return global::Java.Lang.Object.GetObject<UrbanAirship.Actions.ActionResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Prevents the arguments wrapper from being collected before the Java call has
				// used its handle.
				global::System.GC.KeepAlive (arguments);
			}
		}

		/// <summary>
		/// The static member table behind class_ref, the threshold properties, the constructor and
		/// Perform.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/FetchDeviceInfoAction", typeof (FetchDeviceInfoAction));

		/// <summary>
		/// Predicate that allows foreground and push actions.
		/// </summary>
		[global::Android.Runtime.Register ("com/urbanairship/actions/FetchDeviceInfoAction$FetchDeviceInfoPredicate", DoNotGenerateAcw = true)]
		public class FetchDeviceInfoPredicate : global::Java.Lang.Object, global::UrbanAirship.Actions.ActionRegistry.IPredicate {

			/// <summary>
			/// The predicate is its own Java class, named with the outer class and a $ separator.
			/// Its class reference therefore comes from the predicate's own _members, not from the
			/// action's.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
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

			protected FetchDeviceInfoPredicate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{}

			/// <summary>
			/// Default constructor.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe FetchDeviceInfoPredicate () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// As with the action, an existing Java object means only the managed wrapper needs
				// attaching.
				if (Handle != IntPtr.Zero)
					return;

				try {

					JniObjectReference o;
					o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
					SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
				} finally {
				}
			}

			static Delegate cb_apply_Lcom_urbanairship_actions_ActionArguments_;
#pragma warning disable 0169
			/// <summary>
			/// The delegate uses the boolean-returning marshal form because Java's apply returns a
			/// boolean rather than an object.
			/// </summary>
			static Delegate GetApply_Lcom_urbanairship_actions_ActionArguments_Handler ()
			{
				if (cb_apply_Lcom_urbanairship_actions_ActionArguments_ == null)
					cb_apply_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Apply_Lcom_urbanairship_actions_ActionArguments_);
				return cb_apply_Lcom_urbanairship_actions_ActionArguments_;
			}

			/// <summary>
			/// Java reaches a managed Apply override here. The bool result goes back to Java as it
			/// is, with no reference to create or release.
			/// </summary>
			static bool n_Apply_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
			{
				var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.FetchDeviceInfoAction.FetchDeviceInfoPredicate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var arguments = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.ActionArguments> (native_arguments, JniHandleOwnership.DoNotTransfer);
				return __this.Apply (arguments);
			}
#pragma warning restore 0169

			[global::Android.Runtime.Register ("apply", "(Lcom/urbanairship/actions/ActionArguments;)Z", "GetApply_Lcom_urbanairship_actions_ActionArguments_Handler")]
			public virtual unsafe bool Apply (global::UrbanAirship.Actions.ActionArguments arguments)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero :  ((global::Java.Lang.Object) arguments).Handle);
					// The Java boolean comes back directly, so there is no result wrapper and no
					// ownership to manage.
					return _members.InstanceMethods.InvokeVirtualBooleanMethod ("apply.(Lcom/urbanairship/actions/ActionArguments;)Z", this, __args);
				} finally {
					global::System.GC.KeepAlive (arguments);
				}
			}

			/// <summary>
			/// Member table for the nested Java predicate class, used by every predicate member
			/// above.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/FetchDeviceInfoAction$FetchDeviceInfoPredicate", typeof (FetchDeviceInfoPredicate));
		}
	}
}
