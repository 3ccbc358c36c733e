/*
 * Binds the Java event-listener interface in both directions. A managed implementation is called
 * from Java through n_OnEventAdded. IEventListenerInvoker wraps a Java implementation so managed
 * code can call onEventAdded through JNI. The invoker validates the handle's type, holds a global
 * reference to the object's class, looks up the method ID on the first call, and turns the string
 * argument into a temporary local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Analytics {
	public partial class AnalyticsClass {
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/interface[@name='Analytics.EventListener']"
		[Register ("com/urbanairship/analytics/Analytics$EventListener", "", "UrbanAirship.Analytics.AnalyticsClass/IEventListenerInvoker")]
		public interface IEventListener : IJavaObject, IDisposable, IJavaPeerable
		{

			// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.analytics']/class[@name='Analytics']/interface[@name='Analytics.EventListener']/method[@name='onEventAdded' and count(parameter)=2 and parameter[1][@type='com.urbanairship.analytics.Event'] and parameter[2][@type='java.lang.String']]"
			[Register ("onEventAdded", "(Lcom/urbanairship/analytics/Event;Ljava/lang/String;)V", "GetOnEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_Handler:UrbanAirship.Analytics.AnalyticsClass/IEventListenerInvoker, AirshipBindings.Android.Core")]
			void OnEventAdded (global::UrbanAirship.Analytics.Event p0, string p1);
		}

		[global::Android.Runtime.Register ("com/urbanairship/analytics/Analytics$EventListener", DoNotGenerateAcw=true)]
		internal class IEventListenerInvoker : global::Java.Lang.Object, IEventListener {

			/// <summary>
			/// Class reference of the interface, used by Validate to test incoming instances.
			/// </summary>
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Owned global reference to the concrete class of the wrapped object, freed in
			/// Dispose.
			/// </summary>
			IntPtr class_ref;

			public static IEventListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IEventListener> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Rejects a handle whose object does not implement the interface before the base
				// constructor stores it.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.urbanairship.analytics.Analytics.EventListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// Zeroing after the delete keeps repeated Dispose calls from freeing the reference
				// twice.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IEventListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The class's local reference is replaced by a global one that stays valid for the
				// invoker's lifetime.
				IntPtr __jlc = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (__jlc);
				JNIEnv.DeleteLocalRef (__jlc);
			}

			static Delegate cb_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_;
			static Delegate GetOnEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_Handler ()
			{
				if (cb_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_ == null)
					cb_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_);
				return cb_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_;
			}

			static void n_OnEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				var __this = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.AnalyticsClass.IEventListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The event is wrapped without taking the caller's reference and the string is
				// copied; Java nulls arrive as null despite the ! marks.
				var p0 = global::Java.Lang.Object.GetObject<UrbanAirship.Analytics.Event> (native_p0, JniHandleOwnership.DoNotTransfer);
				string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnEventAdded (p0!, p1!);
			}

#pragma warning disable 1591

			IntPtr id_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_;
			public unsafe void OnEventAdded (global::UrbanAirship.Analytics.Event p0, string p1)
			{
				// The method ID is looked up once per invoker and then reused.
				if (id_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_ == IntPtr.Zero)
					id_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onEventAdded", "(Lcom/urbanairship/analytics/Event;Ljava/lang/String;)V");
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [2];
				// A null event is sent as Java null; p1 becomes a local string reference that is
				// deleted after the call returns.
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (native_p1);
				JNIEnv.CallVoidMethod (Handle, id_onEventAdded_Lcom_urbanairship_analytics_Event_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p1);
			}

#pragma warning restore 1591

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/analytics/Analytics$EventListener", typeof (IEventListenerInvoker));
		}
	}
}
