// Stand-in for the phone's system side (what Android's ActivityThread, the launcher, the push
// service and the network do): starts the server stand-in (its state kept in the data folder),
// gives the app its data folders and UI thread, creates MainApplication and the launcher activity,
// starts and finishes activities on request (an intent without a component goes to the activity
// whose filter in the app's manifest takes it), plays the gallery, the camera and the user's mailbox, delivers
// pushes and links, takes the phone off line and back, runs input steps on the UI thread and waits
// until the app is idle before the screen is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomNavigation;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PrivoDex.BrandedApp.Droid;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace PrivoDex.Phone
{
    public sealed class PhoneDriver
    {
        readonly bool _keepData;
        readonly List<(Activity Activity, int RequestCode)> _stack = new List<(Activity, int)>();
        readonly List<string> _notes = new List<string>();
        readonly Handler _ui = new Handler(Looper.MainLooper);
        WebApplication _server;
        Thread _uiThread;
        (string Data, string Root, Realms.RealmConfiguration Realm, string Xdg) _restore;
        int _browsed, _launched;
        string _photo;
        bool _appProcess;
        readonly string _appMode;

        /// <summary><paramref name="appMode"/>: the app's appMode (e.g. LoyaltyCard), as a branded app whose
        /// app.config.json names it; null keeps the shipped one.</summary>
        public PhoneDriver(string dataFolder = null, string appMode = null)
        {
            _appMode = appMode;
            _keepData = dataFolder != null;
            DataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(Path.GetTempPath(), "privodex-phone-" + Guid.NewGuid().ToString("N")));
        }

        public string DataFolder { get; }

        /// <summary>Where the server stand-in keeps its state.</summary>
        string ServerState => Path.Combine(DataFolder, "server", "state.json");

        /// <summary>Marks the phone as off line (airplane mode), which outlasts a restart as on a phone.</summary>
        string AirplaneMode => Path.Combine(DataFolder, "airplane-mode");

        /// <summary>The activity on top, or null when the app has closed.</summary>
        public Activity Top => _stack.Count == 0 ? null : _stack[^1].Activity;

        /// <summary>Starts the server and the app (unless <paramref name="launch"/> is false: the app is
        /// then not running until a push or a link starts it); returns the first screen (the splash)
        /// as soon as the launcher activity has resumed. Starts a UI thread unless one already
        /// prepared the main looper.</summary>
        public string Start(bool launch = true)
        {
            _restore = (Context.AppDataDirectory, Xamarin.Essentials.FileSystem.Root, Realms.RealmConfiguration.DefaultConfiguration, Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"));
            // The app's private folder holds files/ (Realm's default store too) and cache/, as on Android.
            var files = Directory.CreateDirectory(Path.Combine(DataFolder, "files")).FullName;
            Context.AppDataDirectory = DataFolder;
            Xamarin.Essentials.FileSystem.Root = DataFolder;
            Realms.RealmConfiguration.DefaultConfiguration = new Realms.RealmConfiguration(Path.Combine(files, "default.realm"));
            // On Android the Personal folder is the app's files folder (MyPictures its Pictures);
            // .NET on Linux reads both from the XDG user dirs.
            var pictures = Directory.CreateDirectory(Path.Combine(files, "Pictures")).FullName;
            var xdg = Directory.CreateDirectory(Path.Combine(DataFolder, "xdg")).FullName;
            File.WriteAllText(Path.Combine(xdg, "user-dirs.dirs"), $"XDG_DOCUMENTS_DIR=\"{files}\"\nXDG_PICTURES_DIR=\"{pictures}\"\n");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
            Xamarin.Essentials.MainThread.Dispatcher = action => _ui.Post(action);
            Xamarin.Essentials.MainThread.IsMainThreadCheck = () => Looper.MainLooper.IsCurrentThread;
            Idle.Watch();

            if (Looper.MainLooper.LoopThread == null)
            {
                // No UI thread yet (a test): run one that outlives app exceptions until Stop.
                var started = new ManualResetEventSlim();
                (_uiThread = new Thread(() =>
                {
                    Looper.PrepareMainLooper();
                    started.Set();
                    while (true)
                    {
                        try
                        {
                            Looper.Loop();
                            return;
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("Exception on the UI thread: " + e);
                        }
                    }
                }) { IsBackground = true, Name = "ui" }).Start();
                started.Wait();
            }

            SetOnline(!File.Exists(AirplaneMode));
            // The app's own start loads the same config again and keeps this one, with its appMode.
            if (_appMode != null && PrivoDex.Core.Utilities.AppConfigManager.Initialize("app.config.json", typeof(PrivoDex.BrandedApp.Shared.Framework.BrandedApp).Assembly).StaticConfig is var config)
                config.GetType().GetProperty("AppMode").SetValue(config, Enum.Parse<PrivoDex.Core.ApiLib.Models.ValueObjects.AppFeatureModes>(_appMode));
            Context.ActivityStartRequested += (s, e) => _ui.Post(() => Launch(e.Intent, e.RequestCode));
            // The phone's gallery answers pick requests, its camera capture requests (see Launch).
            if (!Android.Content.PM.PackageManager.InstalledActivities.Any(a => a.Action == Intent.ActionPick))
                Android.Content.PM.PackageManager.InstalledActivities.Add((Intent.ActionPick, new Android.Content.PM.ActivityInfo { Name = "Gallery", PackageName = "com.android.gallery" }));
            foreach (var capture in new[] { Android.Provider.MediaStore.ActionImageCapture, Android.Provider.MediaStore.ActionVideoCapture })
                if (!Android.Content.PM.PackageManager.InstalledActivities.Any(a => a.Action == capture))
                    Android.Content.PM.PackageManager.InstalledActivities.Add((capture, new Android.Content.PM.ActivityInfo { Name = "Camera", PackageName = "com.android.camera" }));
            Activity.FinishRequested += (s, e) => _ui.Post(() => Close((Activity)s));
            // The phone has a browser for the links that the app hands on.
            Android.Content.PM.PackageManager.InstalledActivities.Add((Intent.ActionView, new Android.Content.PM.ActivityInfo { PackageName = "com.android.browser", Name = "com.android.browser.BrowserActivity" }));

            return OnUi(() =>
            {
                if (launch)
                    Launch(new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(Context.AppPackageName), -1);
                return Screen.Render(this);
            });
        }

        /// <summary>On line: the server can be reached and the platform reports internet access; off
        /// line: neither.</summary>
        void SetOnline(bool online)
        {
            if (online && _server == null)
            {
                _server = PrivoDex.Server.ServerHost.StartAsync(statePath: ServerState).GetAwaiter().GetResult();
                // The app's user-pool client is pointed at the server, as its config (app.config.json) is.
                Amazon.CognitoIdentityProvider.AmazonCognitoIdentityProviderConfig.DefaultServiceURL = _server.Services.GetRequiredService<PrivoDex.Server.State>().BaseUrl + "/cognito/";
                // The user's mailbox is on the phone: mail the server sends (confirmation codes) shows as a note.
                _server.Services.GetRequiredService<PrivoDex.Server.State>().Mailed += (to, text) => { lock (_notes) _notes.Add($"(mail to {to}: {text})"); };
            }
            if (!online && _server != null)
            {
                // Stopped off the UI thread, whose waiting would hold up the app's calls the stop waits for.
                System.Threading.Tasks.Task.Run(() => _server.StopAsync()).Wait(5000);
                _server = null;
            }
            if (online) File.Delete(AirplaneMode);
            else File.WriteAllText(AirplaneMode, "");
            Xamarin.Essentials.Connectivity.NetworkAccess = online ? Xamarin.Essentials.NetworkAccess.Internet : Xamarin.Essentials.NetworkAccess.None;
        }

        /// <summary>Runs one input line on the UI thread, waits until the app settles and returns the screen.</summary>
        public string Step(string line)
        {
            var error = OnUi(() =>
            {
                try
                {
                    return Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e)
                {
                    return "error: " + e;
                }
            });
            return error == null ? Settle() : error + Environment.NewLine + Settle();
        }

        string Run(string[] words)
        {
            switch (words[0])
            {
                case "back":
                    // Backing out of a sign-in page the app opened cancels the sign-in.
                    if (Xamarin.Essentials.WebAuthenticator.Cancel()) return null;
                    var dialog = Dialog.Showing.LastOrDefault();
                    if (dialog != null) dialog.OnBackPressed();
                    else Top?.OnBackPressed();
                    return null;
                case "tap" when words.Length == 2:
                    var view = Screen.Find(this, words[1]);
                    return view == null ? "no shown view " + words[1] : Tap(view, words[1]);
                case "press" when words.Length >= 2:
                    var shownText = string.Join(" ", words.Skip(1));
                    var press = Screen.FindPressable(this, shownText);
                    return press == null ? "nothing shown reads " + shownText : press();
                case "enter" when words.Length == 2:
                    // The keyboard's action key: the field's IME action goes to its listeners.
                    if (!(Screen.Find(this, words[1]) is TextView field)) return "no shown text view " + words[1];
                    field.RequestFocus();
                    field.OnEditorAction(field.ImeOptions & Android.Views.InputMethods.ImeAction.ImeMaskAction);
                    return null;
                case "photo" when words.Length >= 2:
                    // The file the person will choose in the gallery, or take with the camera, at the app's next pick or capture.
                    var photo = Path.GetFullPath(string.Join(" ", words.Skip(1)));
                    if (!File.Exists(photo)) return "no file " + photo;
                    _photo = photo;
                    return null;
                case "drag" when words.Length == 3 && words[2].Split(' ') is var places && places.Length == 2 && int.TryParse(places[0], out var from) && int.TryParse(places[1], out var to):
                    if (!(Screen.Find(this, words[1]) is RecyclerView dragged)) return "no shown list " + words[1];
                    var helper = Enumerable.Range(0, dragged.ItemDecorationCount).Select(dragged.GetItemDecorationAt).OfType<AndroidX.RecyclerView.Widget.ItemTouchHelper>().FirstOrDefault();
                    return helper != null && helper.Drag(from, to) ? null : $"{words[1]} does not let item {from} be dragged to {to}";
                case "pull" when words.Length == 2:
                    // Pulls the list down: the pull-to-refresh layout around it refreshes.
                    var pulled = Screen.Find(this, words[1]);
                    while (pulled != null && !(pulled is AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout)) pulled = pulled.Parent as View;
                    if (pulled == null) return words[1] + " cannot be pulled to refresh";
                    ((AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout)pulled).PerformRefresh();
                    return null;
                case "push" when words.Length >= 2:
                    // The app's process starts to take a push, as the push service wakes it on Android.
                    StartAppProcess();
                    return UrbanAirship.PushLibrary.Deliver(string.Join(" ", words.Skip(1)));
                case "continue":
                    // Goes through the web sign-in page the app opened in the browser.
                    return Xamarin.Essentials.WebAuthenticator.Continue();
                case "tap-push":
                    return UrbanAirship.PushLibrary.Tap();
                case "open" when words.Length == 2 && Uri.IsWellFormedUriString(words[1], UriKind.Absolute):
                    var link = new Intent(Intent.ActionView, Android.Net.Uri.Parse(words[1])).AddCategory(Intent.CategoryBrowsable);
                    if (Resolve(link) == null) return "(the browser opens " + words[1] + ")";
                    Launch(link, -1);
                    return null;
                case "scan" when words.Length >= 2:
                    // Holds a code with this text in front of the camera, for the scanners that analyse.
                    return ZXing.Mobile.ZXingSurfaceView.Scan(string.Join(" ", words.Skip(1))) > 0 ? null : "no camera is scanning";
                case "offline":
                case "online":
                    SetOnline(words[0] == "online");
                    return null;
                case "type" when words.Length >= 2:
                    if (!(Screen.Find(this, words[1]) is TextView text)) return "no shown text view " + words[1];
                    text.RequestFocus();
                    text.Text = words.Length == 3 ? words[2] : "";
                    return null;
                case "pick" when words.Length == 3 && int.TryParse(words[2], out var n):
                    var list = Screen.Find(this, words[1]);
                    if (list is BottomNavigationView tabs && n >= 0 && n < tabs.Menu.Size())
                        tabs.SelectedItemId = tabs.Menu.GetItem(n).ItemId;
                    else if (list is RecyclerView recycler && (recycler.FindViewHolderForAdapterPosition(n)?.ItemView ?? recycler.GetChildAt(n)) is View item)
                        item.PerformClick();
                    else
                        return "no item " + n + " in a shown list " + words[1];
                    return null;
                default:
                    return "commands: tap <id>, press <shown text>, type <id> <text>, enter <id>, pick <id> <n>, drag <list id> <from> <to>, pull <list id>, photo <path>, scan <text>, continue, back, push <json>, tap-push, open <url>, offline, online, quit";
            }
        }

        /// <summary>Taps a shown view: a switch or check box flips; any other view that does not
        /// handle the tap hands it to its nearest parent that does, as a touch does.</summary>
        internal string Tap(View view, string name)
        {
            if (!view.Enabled) return name + " is disabled";
            while (!(view is CompoundButton) && !view.HasOnClickListeners && view.Parent is View parent) view = parent;
            view.PerformClick();
            return null;
        }

        /// <summary>Waits until the UI queue, the thread pool, the app's short waits and its HTTP calls
        /// have been quiet and the screen unchanged for a tenth of a second (or the timeout passed);
        /// returns the screen.</summary>
        public string Settle(int timeoutMs = 30000)
        {
            var clock = Stopwatch.StartNew();
            string last = null;
            var quiet = 0;
            while (true)
            {
                Thread.Sleep(20);
                var (uiIdle, screen) = OnUi(() => (Looper.MainLooper.IsIdle, Screen.Render(this)));
                quiet = uiIdle && Idle.IsQuiet && screen == last ? quiet + 1 : 0;
                last = screen;
                if (quiet >= 5) return TakeNotes() + screen;
                if (clock.ElapsedMilliseconds > timeoutMs) return TakeNotes() + screen + Environment.NewLine + "(the app was still busy)";
            }
        }

        string TakeNotes()
        {
            var browsed = Xamarin.Essentials.Browser.OpenedUris;
            var launched = Xamarin.Essentials.Launcher.OpenedUris;
            lock (_notes)
            {
                _notes.AddRange(browsed.Skip(_browsed).Concat(launched.Skip(_launched)).Select(uri => $"(opens {uri})"));
                (_browsed, _launched) = (browsed.Count, launched.Count);
                var text = string.Concat(_notes.Select(n => n + Environment.NewLine));
                _notes.Clear();
                return text;
            }
        }

        /// <summary>Runs a function on the UI thread and returns its result.</summary>
        public T OnUi<T>(Func<T> func)
        {
            if (Looper.MainLooper.IsCurrentThread) return func();
            var result = default(T);
            Exception error = null;
            using var done = new ManualResetEventSlim();
            _ui.Post(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null) throw new InvalidOperationException("A call on the UI thread failed", error);
            return result;
        }

        public void Stop()
        {
            try { if (_server != null) System.Threading.Tasks.Task.Run(() => _server.StopAsync()).Wait(5000); } catch { }
            _server = null;
            if (_uiThread != null)
            {
                // A test: the app's windows go with it, the UI thread ends, and the folders go back
                // to what they were before Start, so another phone can start in this process.
                OnUi(() =>
                {
                    foreach (var dialog in Dialog.Showing) dialog.Hide();
                    foreach (var popup in PopupWindow.ShowingPopups) popup.Dismiss();
                    return 0;
                });
                Looper.MainLooper.Quit();
                _uiThread.Join(10000);
                Xamarin.Essentials.MainThread.Dispatcher = null;
                Xamarin.Essentials.MainThread.IsMainThreadCheck = null;
                (Context.AppDataDirectory, Xamarin.Essentials.FileSystem.Root, Realms.RealmConfiguration.DefaultConfiguration) = (_restore.Data, _restore.Root, _restore.Realm);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _restore.Xdg);
            }
            if (!_keepData)
                try { Directory.Delete(DataFolder, true); } catch { }
        }

        // Activities: one task, started in Android's order; a singleTop/ClearTop start of an activity
        // already in the stack brings it back with the new intent.
        void Launch(Intent intent, int requestCode)
        {
            var type = intent.Component?.ManagedType ?? Resolve(intent);
            var camera = intent.Action == Android.Provider.MediaStore.ActionImageCapture || intent.Action == Android.Provider.MediaStore.ActionVideoCapture;
            if ((intent.Action == Intent.ActionPick || camera) && requestCode >= 0 && Top != null)
            {
                // The gallery or the camera comes up over the app and hands back the file named by 'photo'
                // (the camera also writes it where the app asks for its output), or nothing when the
                // person backs out (no file named).
                var (caller, photo) = (Top, _photo);
                _photo = null;
                caller.PerformPause();
                caller.PerformStop();
                if (photo != null && intent.Extras?.Get(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(ContentResolver.LocalPath(output)));
                    File.Copy(photo, ContentResolver.LocalPath(output), true);
                }
                var app = camera ? "camera" : "gallery";
                lock (_notes) _notes.Add(photo == null ? $"({app}: nothing chosen; name a file with photo <path> first)" : $"({app}: chose {photo})");
                caller.PerformActivityResult(requestCode, photo == null ? Result.Canceled : Result.Ok, photo == null ? null : new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(photo))));
                caller.PerformRestart();
                caller.PerformResume();
                return;
            }
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                // A chooser shows what it offers: the offered intent's link, subject and text.
                var offered = intent.Extras?.Get(Intent.ExtraIntent) as Intent ?? intent;
                var subject = offered.GetStringExtra(Intent.ExtraSubject) is string about ? $"subject \"{about}\"" : null;
                var text = offered.GetStringExtra(Intent.ExtraText) is string shared ? $"text \"{shared}\"" : null;
                lock (_notes) _notes.Add("(intent " + string.Join(" ", new[] { intent.Action, offered.DataString, subject, text }.Where(p => p != null)) + ")");
                return;
            }
            var existing = _stack.FindLastIndex(e => e.Activity.GetType() == type);
            if (existing >= 0 && (existing == _stack.Count - 1 || intent.Flags.HasFlag(ActivityFlags.ClearTop)))
            {
                while (_stack.Count - 1 > existing) Destroy(_stack[^1].Activity);
                var activity = _stack[existing].Activity;
                activity.Intent = intent;
                if (activity.IsResumed) activity.PerformPause();
                activity.PerformNewIntent(intent);
                if (!activity.IsStarted) activity.PerformRestart();
                activity.PerformResume();
                return;
            }
            StartAppProcess();
            var previous = Top;
            previous?.PerformPause();
            var started = (Activity)Activator.CreateInstance(type, true);
            started.Intent = intent;
            _stack.Add((started, requestCode));
            started.PerformCreate(null);
            started.PerformStart();
            started.PerformResume();
            // Its window is shown once it has first resumed, as Android's makeVisible does.
            started.OnAttachedToWindow();
            previous?.PerformStop();
        }

        /// <summary>Starts the app's process once: Android creates the application object, then calls its OnCreate.</summary>
        void StartAppProcess()
        {
            if (_appProcess) return;
            _appProcess = true;
            new MainApplication().OnCreate();
        }

        /// <summary>The app's activity whose intent filter in PrivoDex.BrandedApp.Droid's manifest takes an intent that names
        /// no component (its action, every category and, for a link, the scheme, host and port), or null.</summary>
        static Type Resolve(Intent intent)
        {
            if (intent.Package != null && intent.Package != Context.AppPackageName) return null;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var uri = intent.Data == null ? null : new Uri(intent.DataString);
            bool Has(XElement element, string name, string value) => element.Attribute(android + name) is XAttribute a ? a.Value == value : true;
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            var activity = manifest.Descendants("activity").FirstOrDefault(a => a.Elements("intent-filter").Any(filter =>
                filter.Elements("action").Any(e => Has(e, "name", intent.Action))
                && (intent.Categories ?? new string[0]).All(c => filter.Elements("category").Any(e => Has(e, "name", c)))
                && (uri == null ? !filter.Elements("data").Any()
                    : filter.Elements("data").Any(d => Has(d, "scheme", uri.Scheme) && Has(d, "host", uri.Host) && Has(d, "port", uri.Port.ToString())))));
            var name = activity?.Attribute(android + "name")?.Value;
            return typeof(MainActivity).Assembly.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
        }

        void Close(Activity activity)
        {
            var index = _stack.FindIndex(e => e.Activity == activity);
            if (index < 0) return;
            var requestCode = _stack[index].RequestCode;
            var wasTop = index == _stack.Count - 1;
            Destroy(activity);
            if (!wasTop || Top == null) return;
            if (requestCode >= 0) Top.PerformActivityResult(requestCode, activity.ResultCode, activity.ResultData);
            Top.PerformRestart();
            Top.PerformResume();
        }

        void Destroy(Activity activity)
        {
            if (activity.IsResumed) activity.PerformPause();
            if (activity.IsStarted) activity.PerformStop();
            activity.PerformDestroy();
            _stack.RemoveAll(e => e.Activity == activity);
        }
    }
}
