/*
 * Exposes the Java feature-enabling action class to C#. It offers two constructors, and each picks
 * the matching Java constructor by its JNI signature string. Both follow the same sequence:
 * allocate the Java object, attach its handle to this wrapper, then run the Java constructor.
 * Perform and the static callback form the two halves of the bridge, the first calling out to Java
 * and the second letting Java call a managed override.
 */
using Android.Runtime;
using System;
using Java.Interop;
using UrbanAirship.Actions;
using UrbanAirship.Util;

namespace UrbanAirship.Actions
{
	/// <summary>
	/// Action that enables an Airship feature when run.
	/// </summary>
	/// <remarks><para>This action is not registered by default. It can be registered manually:</para><para>UAirship.shared().actionRegistry.registerAction(new EnableFeatureAction(), DEFAULT_REGISTRY_NAME);</para><para>It can also be added in your airshipconfig.properties, just like any default action.</para><para>Expected argument value: one of the feature names.</para></remarks>
	[global::Android.Runtime.Register("com/urbanairship/actions/EnableFeatureAction", DoNotGenerateAcw = true)]
	public class EnableFeatureAction : global::UrbanAirship.Actions.Action {
		/// <summary>
		/// Default name for the registry entry.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_NAME")]
		public const string DefaultRegistryName = "enable_feature";

		/// <summary>
		/// Default short name for the registry entry.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_SHORT_NAME")]
		public const string DefaultRegistryShortName = "^ef";

		/// <summary>
		/// Enables background location.
		/// </summary>
		[global::Android.Runtime.Register ("FEATURE_BACKGROUND_LOCATION")]
		public const string FeatureBackgroundLocation = "background_location";

		/// <summary>
		/// Enables location.
		/// </summary>
		[global::Android.Runtime.Register ("FEATURE_LOCATION")]
		public const string FeatureLocation = "location";

		/// <summary>
		/// Enable users notifications.
		/// </summary>
		[global::Android.Runtime.Register ("FEATURE_USER_NOTIFICATIONS")]
		public const string FeatureUserNotifications = "user_notifications";

		/// <summary>
		/// JNI class reference for this action, taken from the shared _members table.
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

		/// <summary>
		/// Attaches to an existing Java object instead of creating one. Ownership of the reference
		/// follows the transfer value.
		/// </summary>
		protected EnableFeatureAction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EnableFeatureAction () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A set Handle means the Java object came first and this wrapper is only being
			// attached to it, so no construction is needed.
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

		/// <summary>
		/// Constructor that takes <c>PermissionsRequester</c>.
		/// </summary>
		/// <param name="permissionsRequester">The permission requester.</param>
		[global::Android.Runtime.Register (".ctor", "(Lcom/urbanairship/util/PermissionsRequester;)V", "")]
		public unsafe EnableFeatureAction (global::UrbanAirship.Util.IPermissionsRequester permissionsRequester) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the parameterless constructor. Nothing is built when a Java object is
			// already bound to this wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interface value is cast to Java.Lang.Object to read its handle. An
				// implementation that does not derive from Java.Lang.Object makes this cast throw
				// InvalidCastException. A null requester is sent to Java as a null reference.
				__args [0] = new JniArgumentValue ((permissionsRequester == null) ? IntPtr.Zero : ((global::Java.Lang.Object) permissionsRequester).Handle);
				JniObjectReference o;
				// The signature string selects the Java constructor that takes a
				// PermissionsRequester. The same string and argument buffer must be passed to
				// FinishCreateInstance, or a different constructor would be targeted.
				o = _members.InstanceMethods.StartCreateInstance ("(Lcom/urbanairship/util/PermissionsRequester;)V", GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/urbanairship/util/PermissionsRequester;)V", this, __args);
			} finally {
				// Keeps the requester's wrapper alive until the Java constructor has finished with
				// the handle stored in __args.
				global::System.GC.KeepAlive (permissionsRequester);
			}
		}

		static Delegate cb_perform_Lcom_urbanairship_actions_ActionArguments_;
#pragma warning disable 0169
		static Delegate GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler ()
		{
			// The first call creates the wrapper around n_Perform, and every later call returns
			// the stored delegate.
			if (cb_perform_Lcom_urbanairship_actions_ActionArguments_ == null)
				cb_perform_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Perform_Lcom_urbanairship_actions_ActionArguments_);
			return cb_perform_Lcom_urbanairship_actions_ActionArguments_;
		}

		static IntPtr n_Perform_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
		{
			var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.EnableFeatureAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var arguments = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.ActionArguments> (native_arguments, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual Perform, so a managed subclass's override supplies the result that
			// is handed back to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.Perform (arguments));
		}
#pragma warning restore 0169

		/// <summary>
		/// Performs the action using the provided <c>ActionArguments</c> described in <see cref="!:ActionArguments"></see>.
		/// </summary>
		/// <returns>The action result.</returns>
		/// <param name="arguments">Action's arguments.</param>
		/// <remarks><para>Supported argument names:</para><para><c>com.urbanairship.actions.EnableFeatureAction.FEATURE_USER_NOTIFICATIONS</c> Indicates enabling notifications.</para><para><c>com.urbanairship.actions.EnableFeatureAction.FEATURE_LOCATION</c> Indicates enabling location.</para><para><c>com.urbanairship.actions.EnableFeatureAction.FEATURE_BACKGROUND_LOCATION</c> Indicates enabling background location.</para></remarks>
		[global::Android.Runtime.Register ("perform", "(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", "GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler")]
		public override unsafe global::UrbanAirship.Actions.ActionResult Perform (global::UrbanAirship.Actions.ActionArguments arguments)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero :  ((global::Java.Lang.Object) arguments).Handle);
				// Invokes the Java perform method, identified by the method name plus its JNI
				// signature.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("perform.(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", this, __args);
				// With TransferLocalRef, the result wrapper owns the returned local reference.
				return global::Java.Lang.Object.GetObject<UrbanAirship.Actions.ActionResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (arguments);
			}
		}

		/// <summary>
		/// Binds this wrapper's static members to the Java class name written in JNI slash form.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/EnableFeatureAction", typeof (EnableFeatureAction));
	}
}
