/*
 * Binds the Airship component base class and several small core types to .NET through JNI.
 * AirshipComponent exposes the Java enabled flag as ComponentEnabled, whose getter and setter call
 * the Java isComponentEnabled and setComponentEnabled virtually, so an override in a Java subclass
 * is the one that runs. PreferenceDataStore is a bare wrapper. ICancelable, IResultCallback and
 * IPredicate mirror Java interfaces; the Register on each member names the Java method, its JNI
 * signature and the invoker that forwards calls to a Java implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipComponent']"
	[global::Android.Runtime.Register ("com/urbanairship/AirshipComponent", DoNotGenerateAcw=true)]
	public abstract partial class AirshipComponent : global::Java.Lang.Object {
		/// <summary>
		/// Caches the lookup of the Java class; every member of this class calls through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/AirshipComponent", typeof (AirshipComponent));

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

		/// <summary>
		/// Protected so subclasses such as AirshipChannel can wrap an existing Java object;
		/// transfer decides who owns the reference.
		/// </summary>
		protected AirshipComponent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='AirshipComponent']/method[@name='isComponentEnabled' and count(parameter)=0]"
		public virtual unsafe bool ComponentEnabled {
			[Register ("isComponentEnabled", "()Z", "")]
			get {
				// Virtual JNI call with no arguments; the "()Z" signature means no parameters and
				// a boolean result.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isComponentEnabled.()Z", this, null);
			}
			[Register ("setComponentEnabled", "(Z)V", "")]
			set {
				// One argument slot on the stack for the boolean; it is freed when the setter
				// returns, after the JNI call has used it.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setComponentEnabled.(Z)V", this, __args);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='PreferenceDataStore']"
	[global::Android.Runtime.Register ("com/urbanairship/PreferenceDataStore", DoNotGenerateAcw=true)]
	public partial class PreferenceDataStore : global::Java.Lang.Object {
		/// <summary>
		/// Lookup of the Java PreferenceDataStore class; the wrapper adds nothing beyond it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/PreferenceDataStore", typeof (PreferenceDataStore));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected PreferenceDataStore (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship']/interface[@name='Cancelable']"
	[Register ("com/urbanairship/Cancelable", "", "UrbanAirship.ICancelableInvoker")]
	public partial interface ICancelable : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Both state properties are read-only, mapped to the Java isCancelled and isDone getters.
		/// </summary>
		bool IsCancelled {
			[Register ("isCancelled", "()Z", "GetIsCancelledHandler:UrbanAirship.ICancelableInvoker, AirshipBindings.Android.Core")] get;
		}

		bool IsDone {
			[Register ("isDone", "()Z", "GetIsDoneHandler:UrbanAirship.ICancelableInvoker, AirshipBindings.Android.Core")] get;
		}

		/// <summary>
		/// The two Cancel overloads map to Java overloads told apart only by their JNI signatures,
		/// "()Z" and "(Z)Z".
		/// </summary>
		[Register ("cancel", "()Z", "GetCancelHandler:UrbanAirship.ICancelableInvoker, AirshipBindings.Android.Core")]
		bool Cancel ();

		[Register ("cancel", "(Z)Z", "GetCancel_ZHandler:UrbanAirship.ICancelableInvoker, AirshipBindings.Android.Core")]
		bool Cancel (bool mayInterruptIfRunning);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship']/interface[@name='ResultCallback']"
	[Register ("com/urbanairship/ResultCallback", "", "UrbanAirship.IResultCallbackInvoker")]
	public partial interface IResultCallback : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Java passes the result as a plain java.lang.Object, so an implementation must cast it to
		/// the type it expects.
		/// </summary>
		[Register ("onResult", "(Ljava/lang/Object;)V", "GetOnResult_Ljava_lang_Object_Handler:UrbanAirship.IResultCallbackInvoker, AirshipBindings.Android.Core")]
		void OnResult (global::Java.Lang.Object result);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship']/interface[@name='Predicate']"
	[Register ("com/urbanairship/Predicate", "", "UrbanAirship.IPredicateInvoker")]
	public partial interface IPredicate : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Boolean test on any Java object; IActivityMonitor.GetResumedActivities takes this
		/// interface.
		/// </summary>
		[Register ("apply", "(Ljava/lang/Object;)Z", "GetApply_Ljava_lang_Object_Handler:UrbanAirship.IPredicateInvoker, AirshipBindings.Android.Core")]
		bool Apply (global::Java.Lang.Object p0);
	}
}
