// Stand-in for MvvmCross's Android fragments: IMvxFragmentView(<TViewModel>), LoadViewModelFrom and
// Type.FragmentJavaName() (MvvmCross.Platforms.Android.Views), MvxFragment(<TViewModel>)
// (MvvmCross.Platforms.Android.Views.Fragments). A fragment's view model is its binding context's
// DataContext and follows the fragment's lifecycle.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxFragmentView : IMvxBindingContextOwner, IMvxView
    {
    }

    public interface IMvxFragmentView<TViewModel> : IMvxFragmentView where TViewModel : class, IMvxViewModel
    {
        new TViewModel ViewModel { get; set; }
    }

    public static class MvxFragmentViewExtensions
    {
        /// <summary>Loads (builds and prepares) the request's view model through the IoC view-model loader.</summary>
        public static void LoadViewModelFrom(this IMvxFragmentView view, MvxViewModelRequest request, IMvxBundle savedState = null)
            => view.ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, savedState);

        /// <summary>The Java class name of a fragment type, as fragment factories and tags use it.</summary>
        public static string FragmentJavaName(this Type fragmentType) => Java.Lang.Class.FromType(fragmentType).Name;
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    /// <summary>
    /// MvvmCross's MvxFragment raises its lifecycle calls as events through an event-source base
    /// class; this stub derives straight from Fragment and raises none.
    /// </summary>
    public class MvxFragment : Fragment, IMvxFragmentView
    {
        public MvxFragment() { BindingContext = new MvxAndroidBindingContext(null, null); }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(null, null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext?.DataContext;
            set { if (BindingContext != null) BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        protected virtual void OnViewModelSet() { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        /// <summary>Makes BindingInflate use the inflater this view is created with.</summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (BindingContext is MvxAndroidBindingContext context)
            {
                context.LayoutInflaterHolder = new MvxSimpleLayoutInflaterHolder(inflater);
                context.DroidContext = inflater?.Context ?? Activity;
            }
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnStart()
        {
            base.OnStart();
            ViewModel?.ViewAppearing();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        public override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        /// <summary>The views are gone: their bindings go too (a new view binds again).</summary>
        public override void OnDestroyView()
        {
            BindingContext?.ClearAllBindings();
            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            ViewModel?.ViewDestroy(IsRemoving || Activity == null || Activity.IsFinishing);
            base.OnDestroy();
        }
    }

    public abstract class MvxFragment<TViewModel> : MvxFragment, IMvxFragmentView<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected MvxFragment() { }
        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
