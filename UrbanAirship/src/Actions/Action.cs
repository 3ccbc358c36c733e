/*
 * Wraps the Java action classes of the Airship SDK for .NET through JNI. Action is the abstract
 * base: its Perform takes an ActionArguments and returns an ActionResult. ActionArguments,
 * ActionResult and ActionRegistry are sealed wrappers whose constructor is internal and takes an
 * existing Java reference, so outside this assembly their instances come from Java calls. Each
 * class keeps a static JniPeerMembers naming its Java class, and its members are looked up and
 * called through that. ActionRegistry nests IPredicate, a boolean test on ActionArguments.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Actions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.actions']/class[@name='Action']"
	[global::Android.Runtime.Register ("com/urbanairship/actions/Action", DoNotGenerateAcw=true)]
	public abstract partial class Action : global::Java.Lang.Object {
		/// <summary>
		/// Looks up the Java class by its JNI name once per type; the same name in Register lets
		/// the runtime map Java objects of this class back to Action.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/Action", typeof (Action));

		/// <summary>
		/// Raw handle of the Java class, read through the cached peer members.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give Java.Lang.Object the Java class and managed type
		/// that mark this level of the hierarchy when it routes calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether the wrapper takes over the given
		/// reference or leaves it with the caller.
		/// </summary>
		protected Action (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.actions']/class[@name='Action']/method[@name='perform' and count(parameter)=1 and parameter[1][@type='com.urbanairship.actions.ActionArguments']]"
		[Register ("perform", "(Lcom/urbanairship/actions/ActionArguments;)Lcom/urbanairship/actions/ActionResult;", "GetPerform_Lcom_urbanairship_actions_ActionArguments_Handler")]
		public abstract global::UrbanAirship.Actions.ActionResult Perform (global::UrbanAirship.Actions.ActionArguments arguments);
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.actions']/class[@name='ActionArguments']"
	[global::Android.Runtime.Register ("com/urbanairship/actions/ActionArguments", DoNotGenerateAcw=true)]
	public sealed partial class ActionArguments : global::Java.Lang.Object {
		/// <summary>
		/// Lookup of the Java ActionArguments class, shared by every instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/ActionArguments", typeof (ActionArguments));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Only code in this assembly can wrap a Java reference as an ActionArguments.
		/// </summary>
		internal ActionArguments (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.actions']/class[@name='ActionResult']"
	[global::Android.Runtime.Register ("com/urbanairship/actions/ActionResult", DoNotGenerateAcw=true)]
	public sealed partial class ActionResult : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/ActionResult", typeof (ActionResult));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Internal like the ActionArguments constructor, so results are wrapped only inside this
		/// assembly.
		/// </summary>
		internal ActionResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.actions']/class[@name='ActionRegistry']"
	[global::Android.Runtime.Register ("com/urbanairship/actions/ActionRegistry", DoNotGenerateAcw=true)]
	public sealed partial class ActionRegistry : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/actions/ActionRegistry", typeof (ActionRegistry));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal ActionRegistry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.actions']/interface[@name='ActionRegistry.Predicate']"
		[Register ("com/urbanairship/actions/ActionRegistry$Predicate", "", "UrbanAirship.Actions.ActionRegistry/IPredicateInvoker")]
		public partial interface IPredicate : IJavaObject, IJavaPeerable {
			/// <summary>
			/// The JNI signature takes an ActionArguments and returns Z, a Java boolean; the last
			/// Register part names the invoker type and assembly used to call a Java implementation
			/// through this interface.
			/// </summary>
			[Register ("apply", "(Lcom/urbanairship/actions/ActionArguments;)Z", "GetApply_Lcom_urbanairship_actions_ActionArguments_Handler:UrbanAirship.Actions.ActionRegistry/IPredicateInvoker, AirshipBindings.Android.Core")]
			bool Apply (global::UrbanAirship.Actions.ActionArguments arguments);
		}
	}
}
