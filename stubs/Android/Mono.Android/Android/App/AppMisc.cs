// Stand-in for the smaller android.app pieces (Mono.Android binding): the manifest attributes,
// Service, Notification, NotificationManager (which keeps the posted notifications),
// PendingIntent and the dialog fragment style constants.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
		public bool HardwareAccelerated { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public string TaskAffinity { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AllowBackup { get; set; }
		public bool Debuggable { get; set; }
		public string NetworkSecurityConfig { get; set; }
		public bool UsesCleartextTraffic { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
		public string Permission { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPathPrefix { get; set; }
		public bool AutoVerify { get; set; }
		public string Label { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) { Name = name; }
		public string Name { get; }
		public string Value { get; set; }
		public string Resource { get; set; }
	}

	public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

	[Register("android/app/Service", DoNotGenerateAcw = true)]
	public abstract class Service : ContextWrapper
	{
		protected Service() : base((Context)null) { }
		protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Application Application => Android.App.Application.Instance;
		public virtual void OnCreate() { }
		public virtual void OnDestroy() { }
		public virtual IBinder OnBind(Intent intent) => null;
		public void StopSelf() { }
	}

	[Register("android/app/Notification", DoNotGenerateAcw = true)]
	public class Notification : Java.Lang.Object, IParcelable
	{
		public Notification() { }
		protected Notification(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public string Title { get; set; }
		public string Text { get; set; }
		public int Icon { get; set; }
		public int Color { get; set; }
		public PendingIntent ContentIntent { get; set; }
		public Bundle Extras { get; } = new Bundle();
	}

	[Register("android/app/NotificationManager", DoNotGenerateAcw = true)]
	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager();
		readonly Dictionary<(string, int), Notification> _posted = new Dictionary<(string, int), Notification>();

		protected NotificationManager() { }
		protected NotificationManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public static NotificationManager FromContext(Context context) => Instance;

		/// <summary>The notifications on the status bar.</summary>
		public IReadOnlyCollection<Notification> Posted { get { lock (_posted) return new List<Notification>(_posted.Values); } }

		public void Notify(int id, Notification notification) => Notify(null, id, notification);
		public void Notify(string tag, int id, Notification notification) { lock (_posted) _posted[(tag, id)] = notification; }
		public void Cancel(int id) => Cancel(null, id);
		public void Cancel(string tag, int id) { lock (_posted) _posted.Remove((tag, id)); }
		public void CancelAll() { lock (_posted) _posted.Clear(); }
		public bool AreNotificationsEnabled() => true;
	}

	[Flags]
	public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864, Mutable = 33554432 }

	[Register("android/app/PendingIntent", DoNotGenerateAcw = true)]
	public sealed class PendingIntent : Java.Lang.Object, IParcelable
	{
		PendingIntent(Context context, Intent intent, bool activity) { Context = context; Intent = intent; IsActivity = activity; }

		public Context Context { get; }
		public Intent Intent { get; }
		public bool IsActivity { get; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, true);
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, false);

		/// <summary>Performs the operation: starts the activity (broadcasts go nowhere here).</summary>
		public void Send()
		{
			if (IsActivity) Context.StartActivity(Intent);
			else Context.SendBroadcast(Intent);
		}
	}
}

namespace Android.App.Job
{
	[Register("android/app/job/JobParameters", DoNotGenerateAcw = true)]
	public class JobParameters : Java.Lang.Object
	{
		public JobParameters(int jobId) { JobId = jobId; }
		protected JobParameters(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public int JobId { get; }
		public PersistableBundle Extras { get; } = new PersistableBundle();
	}

	[Register("android/app/job/JobService", DoNotGenerateAcw = true)]
	public abstract class JobService : Service
	{
		protected JobService() { }
		protected JobService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract bool OnStartJob(JobParameters @params);
		public abstract bool OnStopJob(JobParameters @params);
		public void JobFinished(JobParameters @params, bool wantsReschedule) { }
	}
}
