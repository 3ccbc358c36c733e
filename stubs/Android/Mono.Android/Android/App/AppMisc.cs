// Stand-in for the smaller android.app pieces (Mono.Android binding): the manifest attributes,
// Service, Notification, NotificationManager (which keeps the posted notifications), the job
// service and the dialog fragment style constants.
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
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
		public bool HardwareAccelerated { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public string NetworkSecurityConfig { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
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
	}

	[Register("android/app/Notification", DoNotGenerateAcw = true)]
	public class Notification : Java.Lang.Object, IParcelable
	{
		public Notification() { }
		/// <summary>
		/// Android's Notification keeps its title and text in the extras bundle; this stub holds
		/// them as plain properties.
		/// </summary>
		public string Title { get; set; }
		public string Text { get; set; }
		public int Color { get; set; }
	}

	[Register("android/app/NotificationManager", DoNotGenerateAcw = true)]
	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager();
		/// <summary>
		/// The Android class posts and cancels with Notify and Cancel; this stub declares neither,
		/// so no code in it fills this dictionary and Posted returns an empty list.
		/// </summary>
		readonly Dictionary<(string, int), Notification> _posted = new Dictionary<(string, int), Notification>();

		protected NotificationManager() { }

		/// <summary>The notifications on the status bar.</summary>
		public IReadOnlyCollection<Notification> Posted { get { lock (_posted) return new List<Notification>(_posted.Values); } }
	}
}

namespace Android.App.Job
{
	[Register("android/app/job/JobParameters", DoNotGenerateAcw = true)]
	public class JobParameters : Java.Lang.Object
	{
	}

	[Register("android/app/job/JobService", DoNotGenerateAcw = true)]
	public abstract class JobService : Service
	{
		protected JobService() { }
		protected JobService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract bool OnStartJob(JobParameters @params);
		public abstract bool OnStopJob(JobParameters @params);
	}
}
