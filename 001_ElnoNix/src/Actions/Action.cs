using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Actions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.actions']/class[@name='Action']"
	[global::Android.Runtime.Register ("com/elnonix/actions/Action", DoNotGenerateAcw=true)]
	public abstract partial class Action : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/actions/Action", typeof (Action));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		protected Action (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.actions']/class[@name='Action']/method[@name='perform' and count(parameter)=1 and parameter[1][@type='com.elnonix.actions.ActionArguments']]"
		[Register ("perform", "(Lcom/elnonix/actions/ActionArguments;)Lcom/elnonix/actions/ActionResult;", "GetPerform_Lcom_elnonix_actions_ActionArguments_Handler")]
		public abstract global::ElnoNix.Actions.ActionResult Perform (global::ElnoNix.Actions.ActionArguments arguments);
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.actions']/class[@name='ActionArguments']"
	[global::Android.Runtime.Register ("com/elnonix/actions/ActionArguments", DoNotGenerateAcw=true)]
	public sealed partial class ActionArguments : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/actions/ActionArguments", typeof (ActionArguments));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal ActionArguments (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.actions']/class[@name='ActionResult']"
	[global::Android.Runtime.Register ("com/elnonix/actions/ActionResult", DoNotGenerateAcw=true)]
	public sealed partial class ActionResult : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/actions/ActionResult", typeof (ActionResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal ActionResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elnonix.actions']/class[@name='ActionRegistry']"
	[global::Android.Runtime.Register ("com/elnonix/actions/ActionRegistry", DoNotGenerateAcw=true)]
	public sealed partial class ActionRegistry : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/actions/ActionRegistry", typeof (ActionRegistry));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal ActionRegistry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.elnonix.actions']/interface[@name='ActionRegistry.Predicate']"
		[Register ("com/elnonix/actions/ActionRegistry$Predicate", "", "ElnoNix.Actions.ActionRegistry/IPredicateInvoker")]
		public partial interface IPredicate : IJavaObject, IJavaPeerable {
			[Register ("apply", "(Lcom/elnonix/actions/ActionArguments;)Z", "GetApply_Lcom_elnonix_actions_ActionArguments_Handler:ElnoNix.Actions.ActionRegistry/IPredicateInvoker, AirshipBindings.Android.Core")]
			bool Apply (global::ElnoNix.Actions.ActionArguments arguments);
		}
	}
}
