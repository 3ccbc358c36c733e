using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship']/class[@name='PushProviders']"
	[global::Android.Runtime.Register ("com/urbanairship/PushProviders", DoNotGenerateAcw=true)]
	public class PushProviders : global::Java.Lang.Object {
		// jclass and jobject are already declared in the base type.
		/// <summary>Gets the fully qualified name of the Java type.</summary>
		/// <remarks>
		/// <para>Gets the fully qualified name of the Java type. This can be
		/// used with methods like JNIEnv.FindClass() to get the <c>jclass</c>.</para>
		/// <para>Note: For nested types, the fully qualified name will include
		/// the outer type's name separated by a <c>$</c> instead of a dot (<c>.</c>)</para>
		/// </remarks>
		internal new static IntPtr class_ref {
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
		/// The JNI name has to match the Java class, because the class lookup and ThresholdClass
		/// rely on it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/PushProviders", typeof (PushProviders));
		/// <summary>
		/// This is the only constructor. Instances therefore come from Java handles, never from new
		/// in managed code.
		/// </summary>
		protected PushProviders (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

#pragma warning disable 0169
		static Delegate? cb_getAvailableProviders;
#pragma warning restore 0169

		/// <summary>
		/// Created on first use and cached. The runtime finds it through the connector named on
		/// AvailableProviders.
		/// </summary>
		static Delegate GetGetAvailableProvidersHandler ()
		{
			if (cb_getAvailableProviders is null)
				cb_getAvailableProviders = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAvailableProviders);
			return cb_getAvailableProviders;
		}

		static IntPtr n_GetAvailableProviders (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<UrbanAirship.PushProviders> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed list is converted back to a Java list as a new local reference, which
			// the calling Java frame owns.
			return JavaList<UrbanAirship.Push.IPushProvider>.ToLocalJniHandle (__this.AvailableProviders);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship']/class[@name='PushProviders']/method[@name='getAvailableProviders' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::UrbanAirship.Push.IPushProvider> AvailableProviders {
			[Register ("getAvailableProviders", "()Ljava/util/List;", "GetGetAvailableProvidersHandler")]
			get {
				const string __id = "getAvailableProviders.()Ljava/util/List;";
				// Every access calls Java again and wraps the new list with TransferLocalRef. Two
				// reads can return different lists, so store the list once if it is used
				// repeatedly.
				return JavaList<global::UrbanAirship.Push.IPushProvider>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
