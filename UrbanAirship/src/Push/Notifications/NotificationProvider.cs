/*
 * Exposes the Java notification provider's default channel id as a C# constant. Code outside this
 * assembly cannot create either class, because one constructor is internal and the other is
 * private. The second class is marked obsolete with the error flag set, so any use of it fails to
 * build.
 */
using System;
using System.Runtime.CompilerServices;


using Android.Runtime;

namespace UrbanAirship.Push.Notifications {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.push.notifications']/class[@name='NotificationProvider']"
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/NotificationProvider", DoNotGenerateAcw=true)]
	public abstract class NotificationProvider : global::Java.Lang.Object {

		/// <summary>
		/// Register binds this constant to the Java field of the same name.
		/// </summary>
		[Register ("DEFAULT_NOTIFICATION_CHANNEL")]
		public const string DefaultNotificationChannel = (string) "com.urbanairship.default";

		internal NotificationProvider ()
		{
		}
	}
	[global::Android.Runtime.Register ("com/urbanairship/push/notifications/NotificationProvider", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'NotificationProvider' type. This type will be removed in a future release.", true)]
	public abstract class NotificationProviderConsts : global::UrbanAirship.Push.Notifications.NotificationProvider {

		private NotificationProviderConsts ()
		{
		}
	}
}
