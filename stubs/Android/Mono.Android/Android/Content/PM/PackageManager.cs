// Stand-in for android.content.pm (Mono.Android binding): the package manager of the stand-in
// phone, which knows the app itself and any activities the phone stand-in installs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192, FontScale = 1073741824 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10, UserLandscape = 11, UserPortrait = 12, FullUser = 13, Locked = 14 }

	public enum Permission { Denied = -1, Granted = 0 }

	[Flags]
	public enum PackageInfoFlags { Activities = 1, Receivers = 2, Services = 4, Providers = 8, MetaData = 128, Signatures = 64, MatchDefaultOnly = 65536 }

	[Register("android/content/pm/PackageItemInfo", DoNotGenerateAcw = true)]
	public class PackageItemInfo : Java.Lang.Object
	{
		public string Name { get; set; }
		public string PackageName { get; set; }
	}

	[Register("android/content/pm/ActivityInfo", DoNotGenerateAcw = true)]
	public class ActivityInfo : PackageItemInfo
	{
	}

	[Register("android/content/pm/ResolveInfo", DoNotGenerateAcw = true)]
	public class ResolveInfo : Java.Lang.Object
	{
		public ActivityInfo ActivityInfo { get; set; }
	}

	[Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
	public class PackageManager : Java.Lang.Object
	{
		/// <summary>Activities of other apps on the stand-in phone, with the intent action each handles
		/// (none unless the phone stand-in adds some).</summary>
		public static IList<(string Action, ActivityInfo Activity)> InstalledActivities { get; } = new List<(string, ActivityInfo)>();

		public PackageManager() { }

		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
			=> InstalledActivities.Where(a => a.Action == intent?.Action).Select(a => new ResolveInfo { ActivityInfo = a.Activity }).ToList();

		public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags) => QueryIntentActivities(intent, flags).FirstOrDefault();

		/// <summary>The app's launcher intent (its main activity is chosen by the phone stand-in).</summary>
		public Intent GetLaunchIntentForPackage(string packageName)
		{
			if (packageName != Context.AppPackageName)
				return null;
			var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(packageName);
			return intent.AddFlags(ActivityFlags.NewTask);
		}
	}
}
