// Stand-in for android.os.Build, BuildVersionCodes, IBinder and PowerManager (Mono.Android
// binding), describing the stand-in phone: a device (not an emulator image) on a recent Android.
using Android.Runtime;
using Java.Interop;

namespace Android.OS
{
	public enum BuildVersionCodes
	{
		Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34,
	}

	public static class Build
	{
		public static string Model { get; set; } = "PrivoDex stand-in phone";
		public static string Fingerprint { get; set; } = "privodex/standin/standin:14/UP1A/1:user/release-keys";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;
			public static string Sdk => ((int)SdkInt).ToString();
			public static string Release { get; set; } = "14";
		}
	}

	[Register("android/os/IBinder", "", "Android.OS.IBinderInvoker")]
	public interface IBinder : IJavaObject, IJavaPeerable
	{
	}

	[Register("android/os/PowerManager", DoNotGenerateAcw = true)]
	public sealed class PowerManager : Java.Lang.Object
	{
		internal static readonly PowerManager Instance = new PowerManager();
		PowerManager() { }
	}
}
