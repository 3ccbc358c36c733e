using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.App {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.elnonix.app']/interface[@name='ApplicationListener']"
	[Register ("com/elnonix/app/ApplicationListener", "", "ElnoNix.App.IApplicationListenerInvoker")]
	public partial interface IApplicationListener : IJavaObject, IJavaPeerable {
		[Register ("onBackground", "(J)V", "GetOnBackground_JHandler:ElnoNix.App.IApplicationListenerInvoker, AirshipBindings.Android.Core")]
		void OnBackground (long p0);

		[Register ("onForeground", "(J)V", "GetOnForeground_JHandler:ElnoNix.App.IApplicationListenerInvoker, AirshipBindings.Android.Core")]
		void OnForeground (long p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.elnonix.app']/interface[@name='ActivityListener']"
	[Register ("com/elnonix/app/ActivityListener", "", "ElnoNix.App.IActivityListenerInvoker")]
	public partial interface IActivityListener : IJavaObject, IJavaPeerable {
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.elnonix.app']/interface[@name='ActivityMonitor']"
	[Register ("com/elnonix/app/ActivityMonitor", "", "ElnoNix.App.IActivityMonitorInvoker")]
	public partial interface IActivityMonitor : IJavaObject, IJavaPeerable {
		bool IsAppForegrounded {
			[Register ("isAppForegrounded", "()Z", "GetIsAppForegroundedHandler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")] get;
		}

		global::System.Collections.Generic.IList<global::Android.App.Activity> ResumedActivities {
			[Register ("getResumedActivities", "()Ljava/util/List;", "GetGetResumedActivitiesHandler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")] get;
		}

		[Register ("addActivityListener", "(Lcom/elnonix/app/ActivityListener;)V", "GetAddActivityListener_Lcom_elnonix_app_ActivityListener_Handler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void AddActivityListener (global::ElnoNix.App.IActivityListener p0);

		[Register ("addApplicationListener", "(Lcom/elnonix/app/ApplicationListener;)V", "GetAddApplicationListener_Lcom_elnonix_app_ApplicationListener_Handler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void AddApplicationListener (global::ElnoNix.App.IApplicationListener p0);

		[Register ("getResumedActivities", "(Lcom/elnonix/Predicate;)Ljava/util/List;", "GetGetResumedActivities_Lcom_elnonix_Predicate_Handler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		global::System.Collections.Generic.IList<global::Android.App.Activity> GetResumedActivities (global::ElnoNix.IPredicate p0);

		[Register ("removeActivityListener", "(Lcom/elnonix/app/ActivityListener;)V", "GetRemoveActivityListener_Lcom_elnonix_app_ActivityListener_Handler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void RemoveActivityListener (global::ElnoNix.App.IActivityListener p0);

		[Register ("removeApplicationListener", "(Lcom/elnonix/app/ApplicationListener;)V", "GetRemoveApplicationListener_Lcom_elnonix_app_ApplicationListener_Handler:ElnoNix.App.IActivityMonitorInvoker, AirshipBindings.Android.Core")]
		void RemoveApplicationListener (global::ElnoNix.App.IApplicationListener p0);
	}
}
