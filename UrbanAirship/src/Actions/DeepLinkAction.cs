/*
 * Wraps the Java deep-link action class for C# callers. Constructing an instance creates its Java
 * peer, and Perform passes the arguments handle to the Java perform method and wraps the result it
 * returns. When Java calls perform on a managed subclass, the call comes back through the cached
 * callback delegate, which rebuilds the managed objects and calls the overridable Perform.
 */
using Android.Runtime;
using System;
using Java.Interop;
using UrbanAirship.Actions;
using UrbanAirship.Util;

namespace UrbanAirship.Actions
{
	/// <summary>
	/// Opens a deep link.
	/// </summary>
	/// <remarks><para>To open a URL, use <c>com.urbanairship.actions.WebViewAction</c>.</para><para>Expected argument values: A string containing a deep link URL.</para></remarks>
	[global::Android.Runtime.Register("com/urbanairship/actions/DeepLinkAction", DoNotGenerateAcw = true)]
	public class DeepLinkAction : global::UrbanAirship.Actions.Action {
		/// <summary>
		/// Default registry name.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_NAME")]
		public const string DefaultRegistryName = "deep_link_action";

		/// <summary>
		/// Default registry short name.
		/// </summary>
		[global::Android.Runtime.Register ("DEFAULT_REGISTRY_SHORT_NAME")]
		public const string DefaultRegistryShortName = "^d";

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
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer value decides whether this wrapper takes over the passed reference.
		/// </summary>
		protected DeepLinkAction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Default constructor.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DeepLinkAction () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound, this peer belongs to it, and making a new Java
			// instance would leave two Java objects behind one wrapper.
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

		static Delegate cb_perform_Lcom_urbanairship_actions_ActionArguments_;
#pragma warning disable 0169
		static Delegate GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler ()
		{
			// Built lazily. Later requests reuse the same delegate instead of creating a new one.
			if (cb_perform_Lcom_urbanairship_actions_ActionArguments_ == null)
				cb_perform_Lcom_urbanairship_actions_ActionArguments_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_Perform_Lcom_urbanairship_actions_ActionArguments_);
			return cb_perform_Lcom_urbanairship_actions_ActionArguments_;
		}

		static IntPtr n_Perform_Lcom_urbanairship_actions_ActionArguments_ (IntPtr jnienv, IntPtr native__this, IntPtr native_arguments)
		{
			// GetObject maps the raw handles to their managed wrappers without taking ownership,
			// because Java keeps control of both references.
			var __this = global::Java.Lang.Object.GetObject<global::UrbanAirship.Actions.DeepLinkAction> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
				// A null arguments reaches Java as a null reference rather than throwing on the C#
				// side.
				__args [0] = new JniArgumentValue ((arguments == null) ? IntPtr.Zero :  ((global::Java.Lang.Object) arguments).Handle);
				// The lookup key joins the Java method name and its JNI signature with a dot. It
				// has to match the Java declaration exactly.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("perform.(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", this, __args);
				return global::Java.Lang.Object.GetObject<UrbanAirship.Actions.ActionResult> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (arguments);
			}
		}

		/// <summary>
		/// A single static table for the class. Every instance and every JNI call in this type
		/// resolves through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/DeepLinkAction", typeof (DeepLinkAction));
	}
}
