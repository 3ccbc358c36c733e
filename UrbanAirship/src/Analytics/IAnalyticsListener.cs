/*
 * Lets .NET code receive the Java analytics listener callbacks as events. IAnalyticsListener
 * mirrors the three Java callbacks; IAnalyticsListenerImplementor is a Java-visible object
 * implementing it that turns each call into an EventHandler invocation, with an EventArgs carrying
 * the callback's argument as P0. __IsEmpty reports whether any handler is still attached.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Analytics {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.analytics']/interface[@name='AnalyticsListener']"
	[Register ("com/urbanairship/analytics/AnalyticsListener", "", "UrbanAirship.Analytics.IAnalyticsListenerInvoker")]
	public partial interface IAnalyticsListener : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Custom and region events both arrive as the base Event wrapper.
		/// </summary>
		[Register ("onCustomEventAdded", "(Lcom/urbanairship/analytics/Event;)V", "GetOnCustomEventAdded_Lcom_urbanairship_analytics_Event_Handler:UrbanAirship.Analytics.IAnalyticsListenerInvoker, AirshipBindings.Android.Core")]
		void OnCustomEventAdded (global::UrbanAirship.Analytics.Event p0);

		[Register ("onRegionEventAdded", "(Lcom/urbanairship/analytics/Event;)V", "GetOnRegionEventAdded_Lcom_urbanairship_analytics_Event_Handler:UrbanAirship.Analytics.IAnalyticsListenerInvoker, AirshipBindings.Android.Core")]
		void OnRegionEventAdded (global::UrbanAirship.Analytics.Event p0);

		/// <summary>
		/// "Ljava/lang/String;" is a Java String, marshalled to a .NET string.
		/// </summary>
		[Register ("onScreenTracked", "(Ljava/lang/String;)V", "GetOnScreenTracked_Ljava_lang_String_Handler:UrbanAirship.Analytics.IAnalyticsListenerInvoker, AirshipBindings.Android.Core")]
		void OnScreenTracked (string p0);
	}

	public partial class CustomEventAddedEventArgs : global::System.EventArgs {
		public CustomEventAddedEventArgs (global::UrbanAirship.Analytics.Event p0)
		{
			this.p0 = p0;
		}

		/// <summary>
		/// Stored once in the constructor and exposed read-only as P0.
		/// </summary>
		global::UrbanAirship.Analytics.Event p0;
		public global::UrbanAirship.Analytics.Event P0 {
			get { return p0; }
		}
	}

	public partial class RegionEventAddedEventArgs : global::System.EventArgs {
		public RegionEventAddedEventArgs (global::UrbanAirship.Analytics.Event p0)
		{
			this.p0 = p0;
		}

		global::UrbanAirship.Analytics.Event p0;
		public global::UrbanAirship.Analytics.Event P0 {
			get { return p0; }
		}
	}

	public partial class ScreenTrackedEventArgs : global::System.EventArgs {
		public ScreenTrackedEventArgs (string p0)
		{
			this.p0 = p0;
		}

		string p0;
		public string P0 {
			get { return p0; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/urbanairship/analytics/AnalyticsListenerImplementor")]
	internal sealed partial class IAnalyticsListenerImplementor : global::Java.Lang.Object, IAnalyticsListener {
		/// <summary>
		/// Passed as the sender of every event raised, set once in the constructor.
		/// </summary>
		object sender;

		/// <summary>
		/// The base call creates the Java object under the registered Java class name and
		/// FinishCreateInstance runs its constructor, so a live Java listener exists before any
		/// handler is attached.
		/// </summary>
		public IAnalyticsListenerImplementor (object sender)
			: base (global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/urbanairship/analytics/AnalyticsListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Public fields so an owner can combine handlers with += and -=.
		/// </summary>
		public EventHandler<CustomEventAddedEventArgs> OnCustomEventAddedHandler;

		public void OnCustomEventAdded (global::UrbanAirship.Analytics.Event p0)
		{
			// Copies the delegate first so a handler removed on another thread between the check
			// and the call can't leave a null to invoke; with no handler the callback is dropped.
			var __h = OnCustomEventAddedHandler;
			if (__h != null)
				__h (sender, new CustomEventAddedEventArgs (p0));
		}

		public EventHandler<RegionEventAddedEventArgs> OnRegionEventAddedHandler;

		public void OnRegionEventAdded (global::UrbanAirship.Analytics.Event p0)
		{
			var __h = OnRegionEventAddedHandler;
			if (__h != null)
				__h (sender, new RegionEventAddedEventArgs (p0));
		}

		public EventHandler<ScreenTrackedEventArgs> OnScreenTrackedHandler;

		public void OnScreenTracked (string p0)
		{
			var __h = OnScreenTrackedHandler;
			if (__h != null)
				__h (sender, new ScreenTrackedEventArgs (p0));
		}

		/// <summary>
		/// True only when all three handler fields are null.
		/// </summary>
		internal static bool __IsEmpty (IAnalyticsListenerImplementor value)
		{
			return value.OnCustomEventAddedHandler == null && value.OnRegionEventAddedHandler == null && value.OnScreenTrackedHandler == null;
		}
	}
}
