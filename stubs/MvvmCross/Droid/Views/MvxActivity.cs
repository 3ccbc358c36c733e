// Stand-in for MvvmCross's Android activities and application (MvvmCross.Platforms.Android.Views):
// MvxEventSourceActivity (+MvxActivityResultParameters), IMvxAndroidView, MvxActivity(<TViewModel>),
// MvxAndroidApplication<TSetup,TApplication> and the cache that hands a presenter's view model to
// the activity it starts.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Views.Base;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views.Base
{
    public class MvxActivityResultParameters
    {
        public MvxActivityResultParameters(int requestCode, Result resultCode, Intent data)
        {
            RequestCode = requestCode;
            ResultCode = resultCode;
            Data = data;
        }

        public int RequestCode { get; }
        public Result ResultCode { get; }
        public Intent Data { get; }
    }

    /// <summary>An AppCompat activity that reports its resume and activity results as events.</summary>
    public abstract class MvxEventSourceActivity : AppCompatActivity
    {
        protected MvxEventSourceActivity() { }
        protected MvxEventSourceActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Only resume and activity results raise events here; MvvmCross's MvxEventSourceActivity
        /// also raises them for create, start, pause, stop, destroy, new intents and saved state.
        /// </summary>
        public event EventHandler ResumeCalled;
        public event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;

        protected override void OnResume()
        {
            base.OnResume();
            ResumeCalled.Raise(this);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            ActivityResultCalled.Raise(this, new MvxActivityResultParameters(requestCode, resultCode, data));
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
    }

    /// <summary>
    /// Keeps the view models a presenter hands to activities it starts: the intent carries only a
    /// key (as Android intents carry no objects), the new activity takes the view model in OnCreate.
    /// </summary>
    public static class MvxAndroidViewModelCache
    {
        public const string ExtraKey = "MvxViewModelCacheKey";
        static readonly Dictionary<int, IMvxViewModel> Pending = new Dictionary<int, IMvxViewModel>();
        static int _nextKey;

        public static void Put(Intent intent, IMvxViewModel viewModel)
        {
            if (viewModel == null) return;
            lock (Pending)
            {
                var key = ++_nextKey;
                Pending[key] = viewModel;
                intent.PutExtra(ExtraKey, key);
            }
        }

        public static IMvxViewModel Take(Intent intent)
        {
            var key = intent?.GetIntExtra(ExtraKey, 0) ?? 0;
            if (key == 0) return null;
            lock (Pending)
            {
                if (!Pending.Remove(key, out var viewModel)) return null;
                return viewModel;
            }
        }
    }

    /// <summary>
    /// An activity with a view model and an Android binding context (SetContentView(int) binds the
    /// layout's MvxBind attributes). OnCreate takes the view model a presenter left for it; the view
    /// model then follows the activity's lifecycle.
    /// </summary>
    public abstract class MvxActivity : MvxEventSourceActivity, IMvxAndroidView
    {
        /// <summary>
        /// The view model is kept in this field, so ViewModel returns it even after DataContext is
        /// set to something else, whereas MvvmCross's getter reads DataContext as IMvxViewModel.
        /// </summary>
        IMvxViewModel _viewModel;

        protected MvxActivity() { BindingContext = new MvxAndroidBindingContext(this, this); }

        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext?.DataContext;
            set { if (BindingContext != null) BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet() { }

        public override void SetContentView(int layoutResID)
        {
            var content = FindViewById<ViewGroup>(global::Android.Resource.Id.Content);
            if (content == null)
            {
                base.SetContentView(layoutResID);
                return;
            }
            content.RemoveAllViews();
            this.BindingInflate(layoutResID, content, true);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Unlike MvvmCross, which builds the view model from the request the intent carries,
            // this stub only takes one a presenter left in MvxAndroidViewModelCache; with none,
            // ViewModel stays null and each lifecycle call on it below does nothing.
            if (_viewModel == null)
            {
                var pending = MvxAndroidViewModelCache.Take(Intent);
                if (pending != null) ViewModel = pending;
            }
            _viewModel?.ViewCreated();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            var pending = MvxAndroidViewModelCache.Take(intent);
            if (pending != null) ViewModel = pending;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _viewModel?.ViewAppearing();
        }

        protected override void OnResume()
        {
            base.OnResume();
            _viewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            _viewModel?.ViewDisappearing();
            base.OnPause();
        }

        protected override void OnStop()
        {
            _viewModel?.ViewDisappeared();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            _viewModel?.ViewDestroy(IsFinishing);
            BindingContext?.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        protected MvxActivity() { }
        protected MvxActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    /// <summary>
    /// The application: OnCreate registers the setup type (run later by
    /// MvxAndroidSetupSingleton.EnsureInitialized) and starts tracking the top activity.
    /// </summary>
    public abstract class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : Application
        where TMvxAndroidSetup : MvxAndroidSetup<TApplication>
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAndroidApplication() { }
        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            MvxAndroidSetupSingleton.RegisterSetupType<TMvxAndroidSetup>();
            MvxAndroidCurrentTopActivity.Instance.Watch(this);
        }
    }
}
