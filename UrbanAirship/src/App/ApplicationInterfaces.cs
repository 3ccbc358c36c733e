/*
 * Declares .NET faces of Java app-state interfaces. IApplicationListener receives background and
 * foreground calls, IActivityListener declares no members here, and IActivityMonitor reports
 * whether the app is foregrounded, lists resumed activities and adds or removes both kinds of
 * listener. Each Register names the Java method, its JNI signature and the invoker type in
 * AirshipBindings.Android.Core that forwards calls to a Java implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.App {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.app']/interface[@name='ApplicationListener']"
	[Register ("com/urbanairship/app/ApplicationListener", "", "UrbanAirship.App.IApplicationListenerInvoker")]
	public partial interface IApplicationListener : IJavaObject, IJavaPeerable {
		/// <summary>
		/// "(J)V": takes a Java long and returns nothing.
		/// </summary>
		[Register ("onBackground", "(J)V", "GetOnBackground_JHandler:UrbanAirship.App.IApplicationListenerInvoker, AirshipBindings.Android.Core")]
		void OnBackground (long p0);

		[Register ("onForeground", "(J)V", "GetOnForeground_JHandler:UrbanAirship.App.IApplicationListenerInvoker, AirshipBindings.Android.Core")]
		void OnForeground (long p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.app']/interface[@name='ActivityListener']"
	[Register ("com/urbanairship/app/ActivityListener", "", "UrbanAirship.App.IActivityListenerInvoker")]
	public partial interface IActivityListener : IJavaObject, IJavaPeerable {
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.urbanairship.app']/interface[@name='ActivityMonitor']"
	[Register ("com/urbanairship/app/ActivityMonitor", "", "UrbanAirship.App.IActivityMonitorInvoker")]
	public partial interface IActivityMonitor : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Read-only; maps to the Java isAppForegrounded getter.
		/// </summary>
		bool IsAppForegrounded {
			[Register ("isAppForegrounded", "()Z", "GetIsAppForegroundedHandler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")] get;
		}

		/// <summary>
		/// The Java List returned by getResumedActivities is marshalled to an IList of Activity.
		/// </summary>
		global::System.Collections.Generic.IList<global::Android.App.Activity> ResumedActivities {
			[Register ("getResumedActivities", "()Ljava/util/List;", "GetGetResumedActivitiesHandler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")] get;
		}

		/// <summary>
		/// Each add has a matching remove taking the same listener type.
		/// </summary>
		[Register ("addActivityListener", "(Lcom/urbanairship/app/ActivityListener;)V", "GetAddActivityListener_Lcom_urbanairship_app_ActivityListener_Handler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void AddActivityListener (global::UrbanAirship.App.IActivityListener p0);

		[Register ("addApplicationListener", "(Lcom/urbanairship/app/ApplicationListener;)V", "GetAddApplicationListener_Lcom_urbanairship_app_ApplicationListener_Handler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void AddApplicationListener (global::UrbanAirship.App.IApplicationListener p0);

		/// <summary>
		/// Overload of ResumedActivities taking an UrbanAirship.IPredicate; it is a method because
		/// a property cannot take an argument.
		/// </summary>
		[Register ("getResumedActivities", "(Lcom/urbanairship/Predicate;)Ljava/util/List;", "GetGetResumedActivities_Lcom_urbanairship_Predicate_Handler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		global::System.Collections.Generic.IList<global::Android.App.Activity> GetResumedActivities (global::UrbanAirship.IPredicate p0);

		[Register ("removeActivityListener", "(Lcom/urbanairship/app/ActivityListener;)V", "GetRemoveActivityListener_Lcom_urbanairship_app_ActivityListener_Handler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void RemoveActivityListener (global::UrbanAirship.App.IActivityListener p0);

		[Register ("removeApplicationListener", "(Lcom/urbanairship/app/ApplicationListener;)V", "GetRemoveApplicationListener_Lcom_urbanairship_app_ApplicationListener_Handler:UrbanAirship.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void RemoveApplicationListener (global::UrbanAirship.App.IApplicationListener p0);
	}
}
