// Stand-in for android.content.Context and ContextWrapper (Mono.Android binding). One app runs on
// the stand-in phone, so the package name, data folders, preferences and resources are shared by
// every context; ContextWrapper hands everything to its base context when it has one.
using System;
using System.Collections.Concurrent;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
	/// <summary>
	/// Every context shares the same static package name, data folder, Resources, PackageManager,
	/// ContentResolver and per-name preference store, so all contexts see one app. StartActivity
	/// raises the static ActivityStartRequested event instead of launching anything. ContextWrapper
	/// forwards each call to its base context, except layout inflater lookups.
	/// </summary>
	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4 }

	/// <summary>A request to start an activity (for a result when RequestCode >= 0).</summary>
	public class StartActivityEventArgs : EventArgs
	{
		public StartActivityEventArgs(Context source, Intent intent, int requestCode) { Source = source; Intent = intent; RequestCode = requestCode; }
		public Context Source { get; }
		public Intent Intent { get; }
		public int RequestCode { get; }
	}

	[Register("android/content/Context", DoNotGenerateAcw = true)]
	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string LayoutInflaterService = "layout_inflater";
		public const string WindowService = "window";
		public const string NotificationService = "notification";
		public const string PowerService = "power";

		/// <summary>The package name of the app on the stand-in phone.</summary>
		public static string AppPackageName { get; set; } = "privodex.app";

		/// <summary>The app's private data folder (files/, cache/, shared_prefs/ live below it).</summary>
		public static string AppDataDirectory { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "privodex-phone", "data");

		static readonly ConcurrentDictionary<string, SharedPreferences> Preferences = new ConcurrentDictionary<string, SharedPreferences>();
		static readonly Resources SharedResources = new Resources();
		static readonly PackageManager SharedPackageManager = new PackageManager();
		static readonly ContentResolver SharedContentResolver = new ContentResolver();

		/// <summary>Receives every StartActivity/StartActivityForResult call (the phone stand-in
		/// decides what to do with it).</summary>
		public static event EventHandler<StartActivityEventArgs> ActivityStartRequested;

		private protected void RequestStart(Intent intent, int requestCode)
			=> ActivityStartRequested?.Invoke(this, new StartActivityEventArgs(this, intent, requestCode));

		protected Context() { }
		protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Context ApplicationContext => Android.App.Application.Instance ?? this;
		public virtual string PackageName => AppPackageName;
		public virtual Resources Resources => SharedResources;
		/// <summary>
		/// Each read gives a new Theme, whereas an Android context keeps returning the same theme
		/// object.
		/// </summary>
		public virtual Resources.Theme Theme => Resources.NewTheme();
		public virtual PackageManager PackageManager => SharedPackageManager;
		public virtual ContentResolver ContentResolver => SharedContentResolver;

		public Drawable GetDrawable(int id) => Resources.GetDrawable(id, Theme);
		public ColorStateList GetColorStateList(int id) => Resources.GetColorStateList(id, Theme);

		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => Theme.ObtainStyledAttributes(set, attrs, 0, 0);

		/// <summary>
		/// The mode is ignored here, whereas newer Android versions throw a SecurityException for
		/// the world-readable and world-writeable modes.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
			=> Preferences.GetOrAdd(name ?? string.Empty, n => new SharedPreferences(System.IO.Path.Combine(AppDataDirectory, "shared_prefs", n + ".json")));

		public virtual void StartActivity(Intent intent) => RequestStart(intent, -1);

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
				case InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
				case WindowService: return Android.Views.WindowManagerImpl.Instance;
				case NotificationService: return Android.App.NotificationManager.Instance;
				case PowerService: return PowerManager.Instance;
				default: return null;
			}
		}
	}

	[Register("android/content/ContextWrapper", DoNotGenerateAcw = true)]
	public class ContextWrapper : Context
	{
		Context _base;

		public ContextWrapper(Context @base) { _base = @base; }
		protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override Context ApplicationContext => _base?.ApplicationContext ?? base.ApplicationContext;
		public override string PackageName => _base?.PackageName ?? base.PackageName;
		public override Resources Resources => _base?.Resources ?? base.Resources;
		public override Resources.Theme Theme => _base?.Theme ?? base.Theme;
		public override PackageManager PackageManager => _base?.PackageManager ?? base.PackageManager;
		public override ContentResolver ContentResolver => _base?.ContentResolver ?? base.ContentResolver;
		public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
			=> _base != null ? _base.GetSharedPreferences(name, mode) : base.GetSharedPreferences(name, mode);
		public override void StartActivity(Intent intent)
		{
			if (_base != null) _base.StartActivity(intent); else base.StartActivity(intent);
		}
		public override Java.Lang.Object GetSystemService(string name)
			=> name == LayoutInflaterService || _base == null ? base.GetSystemService(name) : _base.GetSystemService(name);
	}
}
