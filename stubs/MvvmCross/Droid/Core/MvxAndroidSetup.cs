// Stand-in for MvvmCross's Android setup: MvxAndroidSetup(<TApplication>) and MvxAndroidSetupSingleton
// (MvvmCross.Platforms.Android.Core), the UI-thread dispatcher, and IMvxAndroidCurrentTopActivity with
// the tracker fed by the application's activity lifecycle callbacks (MvvmCross.Platforms.Android).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Base;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid;
using MvvmCross.Core;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    /// <summary>
    /// Follows every activity of the application through its lifecycle callbacks: the top one is
    /// the last created, started or resumed that is not destroyed.
    /// </summary>
    public class MvxAndroidCurrentTopActivity : Java.Lang.Object, IMvxAndroidCurrentTopActivity, Application.IActivityLifecycleCallbacks
    {
        public static MvxAndroidCurrentTopActivity Instance { get; } = new MvxAndroidCurrentTopActivity();

        readonly List<Activity> _live = new List<Activity>();
        Application _watched;

        public Activity Activity
        {
            get { lock (_live) return _live.LastOrDefault(); }
        }

        /// <summary>Activities created and not yet destroyed, oldest first.</summary>
        public IReadOnlyList<Activity> Activities
        {
            get { lock (_live) return _live.ToList(); }
        }

        public void Watch(Application application)
        {
            if (application == null || ReferenceEquals(_watched, application)) return;
            _watched?.UnregisterActivityLifecycleCallbacks(this);
            // A new application (a new process on a phone) has no activities yet.
            lock (_live) _live.Clear();
            _watched = application;
            application.RegisterActivityLifecycleCallbacks(this);
        }

        void MoveToTop(Activity activity)
        {
            lock (_live)
            {
                _live.Remove(activity);
                _live.Add(activity);
            }
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => MoveToTop(activity);
        public void OnActivityStarted(Activity activity) => MoveToTop(activity);
        public void OnActivityResumed(Activity activity) => MoveToTop(activity);
        public void OnActivityPaused(Activity activity) { }
        public void OnActivityStopped(Activity activity) { }

        public void OnActivityDestroyed(Activity activity)
        {
            lock (_live) _live.Remove(activity);
        }
    }

    /// <summary>
    /// Runs actions on the UI thread (the main looper's thread) by posting them to a Handler; on
    /// the UI thread, or while no thread runs the main looper yet, they run at once.
    /// </summary>
    public class MvxAndroidMainThreadDispatcher : MvxMainThreadAsyncDispatcher
    {
        readonly Handler _handler = new Handler(Looper.MainLooper);

        public override bool IsOnMainThread => Looper.MainLooper.IsCurrentThread || Looper.MainLooper.LoopThread == null;

        public override bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            if (IsOnMainThread) ExceptionMaskedAction(action, maskExceptions);
            else _handler.Post(() => ExceptionMaskedAction(action, maskExceptions));
            return true;
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    /// <summary>
    /// The Android setup: the application context, the UI-thread dispatcher, the top-activity
    /// tracker, an Android presenter and the Android target bindings and binding names.
    /// </summary>
    public abstract class MvxAndroidSetup : MvxSetup
    {
        public Context ApplicationContext { get; private set; }

        public virtual void PlatformInitialize(Context applicationContext)
        {
            ApplicationContext = applicationContext?.ApplicationContext ?? applicationContext;
        }

        /// <summary>The assemblies holding the app's activities and fragments.</summary>
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => GetViewAssemblies();

        protected override MvxMainThreadAsyncDispatcher CreateMainThreadDispatcher() => new MvxAndroidMainThreadDispatcher();

        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(MvxAndroidCurrentTopActivity.Instance);
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        /// <summary>Registers the presenter both as IMvxViewPresenter and as IMvxAndroidViewPresenter.</summary>
        protected override void InitializeViewPresenter()
        {
            var presenter = CreateViewPresenter();
            if (presenter == null) return;
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            MvxAndroidBindingBuilder.FillTargetFactories(registry);
        }

        protected override void FillBindingNames(IMvxBindingNameRegistry registry)
        {
            base.FillBindingNames(registry);
            MvxAndroidBindingBuilder.FillBindingNames(registry);
        }
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp() => new TApplication();

        protected override Type CreateAppType() => typeof(TApplication);
    }

    /// <summary>
    /// The one setup of the application: built from the setup type the application registered,
    /// initialized once (EnsureInitialized may be called from any thread, any number of times).
    /// </summary>
    public class MvxAndroidSetupSingleton
    {
        static readonly object Lock = new object();
        static Type _setupType;
        static MvxAndroidSetupSingleton _instance;

        readonly Context _applicationContext;
        MvxAndroidSetup _setup;

        MvxAndroidSetupSingleton(Context applicationContext) { _applicationContext = applicationContext; }

        public static void RegisterSetupType<TMvxSetup>() where TMvxSetup : MvxAndroidSetup
        {
            lock (Lock) _setupType = typeof(TMvxSetup);
        }

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            var context = applicationContext?.ApplicationContext ?? applicationContext;
            lock (Lock)
            {
                // One per application: a new application (a new process on a phone) gets its own setup.
                if (_instance == null || !ReferenceEquals(_instance._applicationContext, context)) _instance = new MvxAndroidSetupSingleton(context);
                return _instance;
            }
        }

        public virtual void EnsureInitialized()
        {
            lock (Lock)
            {
                if (_setup == null)
                {
                    var type = _setupType ?? throw new MvxException("No setup type registered: the application must be an MvxAndroidApplication<TSetup, TApplication>");
                    _setup = (MvxAndroidSetup)Activator.CreateInstance(type, true);
                    _setup.PlatformInitialize(_applicationContext);
                }
                _setup.Initialize();
            }
        }
    }
}
