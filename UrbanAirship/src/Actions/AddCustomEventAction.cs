/*
 * Makes the Java custom-event action class and its nested predicate class usable from C# through
 * JNI. Each of the two types keeps one static JniPeerMembers table, and its constructors, property
 * overrides and method calls all go through that table. Calls run in both directions. Perform and
 * Apply turn managed arguments into handles and invoke the Java method. The static n_ callbacks,
 * found through the handler named in each Register attribute, rebuild managed wrappers from Java
 * handles and call the virtual method, so a managed override can answer Java.
 */
using Android.Runtime;
using System;
using Java.Interop;
using UrbanAirship.Actions;
using UrbanAirship.Util;

namespace UrbanAirship.Actions
{
	/// <summary>
	/// Action for adding a custom event.
	/// </summary>
	/// <remarks><para>The <c>com.urbanairship.actions.AddCustomEventAction</c> defines the event's attributes via a <c>Map</c>. See {<see cref="!:CustomEvent.Builder"></see>} for valid keys.</para></remarks>
	[global::Android.Runtime.Register("com/urbanairship/actions/AddCustomEventAction", DoNotGenerateAcw = true)]
	public class AddCustomEventAction : global::UrbanAirship.Actions.Action {
		/// <summary>
		/// Default registry name.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_NAME")]
		public const string DefaultRegistryName = "add_custom_event_action";

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base this type's own member table, so lookups made through
		/// the base resolve against this Java class rather than the parent Action.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this wrapper
		/// binds exactly. Both read the same _members entry, so the two stay paired.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected AddCustomEventAction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe AddCustomEventAction () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the Java object existed first and this managed peer is
			// being attached to it. In that case the constructor returns without creating a second
			// Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {

				JniObjectReference o;
				// Passing GetType() instead of the literal type lets a managed subclass be created
				// as the Java class registered for that subclass, so Java can reach its overrides.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle must be attached before FinishCreateInstance runs the Java
				// constructor on it. TransferLocalRef hands the new local reference to this
				// object.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		static Delegate cb_perform_Lcom_urbanairship_actions_ActionArguments_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Perform names this method. The delegate wrapping n_Perform is
		/// built on the first request, stored in the static field, and returned from the cache
		/// afterwards.
		/// </summary>
		static Delegate GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler ()
		{
			if (cb_perform_Lcom_urbanairship_actions_ActionArguments_ == null)
				cb_perform_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Perform_Lcom_urbanairship_actions_ActionArguments_);
			return cb_perform_Lcom_urbanairship_actions_ActionArguments_;
		}

		/// <summary>
		/// Entry point from Java. Both incoming handles still belong to Java, hence DoNotTransfer.
		/// The managed result goes back to Java as a fresh local reference made by
		/// ToLocalJniHandle.
		/// </summary>
		static IntPtr n_Perform_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
		{
			var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.AddCustomEventAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var arguments = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.ActionArguments> (native_arguments, JniHandleOwnership.DoNotTransfer);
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
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("perform.(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", this, __args);
				// The returned wrapper takes over the call's local reference through
				// TransferLocalRef. A Java null result comes back as a managed null.
				return global::Java.Lang.Object.GetObject<UrbanAirship.Actions.ActionResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the arguments wrapper reachable until the Java call returns, so its handle
				// cannot be released while Java still holds the raw value copied into __args.
				global::System.GC.KeepAlive (arguments);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/AddCustomEventAction", typeof (AddCustomEventAction));

		/// <summary>
		/// Predicate to filter foreground and push metadata.
		/// </summary>
		[global::Android.Runtime.Register ("com/urbanairship/actions/AddCustomEventAction$AddCustomEventActionPredicate", DoNotGenerateAcw = true)]
		public class AddCustomEventActionPredicate : global::Java.Lang.Object, global::UrbanAirship.Actions.ActionRegistry.IPredicate {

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

			protected AddCustomEventActionPredicate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{}

			/// <summary>
			/// Default constructor.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe AddCustomEventActionPredicate () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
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
			static Delegate GetApply_Lcom_urbanairship_actions_ActionArguments_Handler ()
			{
				if (cb_apply_Lcom_urbanairship_actions_ActionArguments_ == null)
					cb_apply_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Apply_Lcom_urbanairship_actions_ActionArguments_);
				return cb_apply_Lcom_urbanairship_actions_ActionArguments_;
			}

			/// <summary>
			/// A managed override of Apply is reached from Java here. The bool goes straight back
			/// to Java, with none of the handle conversion that n_Perform needs for its object
			/// result.
			/// </summary>
			static bool n_Apply_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
			{
				var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.AddCustomEventAction.AddCustomEventActionPredicate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
					return _members.InstanceMethods.InvokeVirtualBooleanMethod ("apply.(Lcom/urbanairship/actions/ActionArguments;)Z", this, __args);
				} finally {
					global::System.GC.KeepAlive (arguments);
				}
			}

			/// <summary>
			/// The nested predicate is a separate Java class, named with a $ separator, so it needs
			/// its own member table. This table backs every predicate member above.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/AddCustomEventAction$AddCustomEventActionPredicate", typeof (AddCustomEventActionPredicate));
		}
	}
}
