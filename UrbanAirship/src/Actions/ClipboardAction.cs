using Android.Runtime;
using System;
using Java.Interop;
using UrbanAirship.Actions;
using UrbanAirship.Util;

namespace UrbanAirship.Actions
{
	/// <summary>
	/// Action to put a string in the clipboard.
	/// </summary>
	/// <remarks><para>The <c>com.urbanairship.actions.ClipboardAction</c> can be run with a single string, or a map of values.</para><para>String: The string is copied to the clipboard.</para><para>Map: The map can define two keys: <c>text</c> and <c>label</c>. The <c>text</c> is required.</para></remarks>
	[global::Android.Runtime.Register("com/urbanairship/actions/ClipboardAction", DoNotGenerateAcw = true)]
	public class ClipboardAction : global::UrbanAirship.Actions.Action {
		/// <summary>
		/// Default name for the registry entry.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_NAME")]
		public const string DefaultRegistryName = "clipboard_action";

		/// <summary>
		/// Default short name for the registry entry.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_SHORT_NAME")]
		public const string DefaultRegistryShortName = "^c";

		/// <summary>
		/// Label key for the <see cref="T:UrbanAirship.Actions.ClipboardAction"></see> action arguments.
		/// </summary>
		[global::Android.Runtime.Register ("LABEL_KEY")]
		public const string LabelKey = "label";

		/// <summary>
		/// Text key for the <c>UrbanAirship.Actions.ClipboardAction</c> action arguments.
		/// </summary>
		[global::Android.Runtime.Register ("TEXT_KEY")]
		public const string TextKey = "text";

		/// <summary>
		/// Handle of the Java class, used for member lookups.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Single static member table for this class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Boundary class used to decide whether a call needs virtual dispatch to managed
		/// overrides.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java clipboard action; transfer says who owns the reference.
		/// </summary>
		protected ClipboardAction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ClipboardAction () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A wrapper being built for a Java-created object already has a handle, so no new Java
			// instance is made.
			if (Handle != IntPtr.Zero)
				return;

			try {

				JniObjectReference o;
				// Creates the Java peer of the actual runtime type, so subclasses get their own
				// peer.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Ownership of the local reference passes to this object before the Java
				// constructor runs.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Kept for the life of the process so Java can call back through it.
		/// </summary>
		static Delegate cb_perform_Lcom_urbanairship_actions_ActionArguments_;
#pragma warning disable 0169
		static Delegate GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler ()
		{
			if (cb_perform_Lcom_urbanairship_actions_ActionArguments_ == null)
				cb_perform_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Perform_Lcom_urbanairship_actions_ActionArguments_);
			return cb_perform_Lcom_urbanairship_actions_ActionArguments_;
		}

		/// <summary>
		/// Java-side entry for a managed override of Perform; the passed references stay owned by
		/// Java.
		/// </summary>
		static IntPtr n_Perform_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
		{
			var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.ClipboardAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
				// Arguments carry either a plain string or a map with text and an optional label;
				// a null object is passed as a null reference.
				__args [0] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero :  ((global::Java.Lang.Object) arguments).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("perform.(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", this, __args);
				return global::Java.Lang.Object.GetObject<UrbanAirship.Actions.ActionResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the arguments wrapper alive until Java no longer uses its handle.
				global::System.GC.KeepAlive (arguments);
			}
		}

		/// <summary>
		/// Must name the Java class exactly, or every member lookup fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/ClipboardAction", typeof (ClipboardAction));
	}
}
