/*
 * Places an inflated layout inside a frame supplied by the base fragment and lets that content
 * drive a toolbar owned by a parent navigation fragment. While the page is resumed and its menu is
 * visible, it copies its Title and its observable list of toolbar items onto the parent's toolbar.
 * It rebuilds the whole menu whenever that list or any item's properties change. The collection
 * and navigation-click subscriptions are added in OnResume and removed in OnPause, so the shared
 * toolbar is refreshed on every resume. Back navigation closes the bound view model through the
 * navigation service. The generic subclass adds typed view model access and a network-status
 * binding.
 */
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using FFImageLoading;
using FFImageLoading.Work;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PrivoDex.Controls.Droid.Controls
{
    public abstract class ContentFragment : NetworkStatusMonitoringFragment, IOnBackPressHandlerFragment
    {
        /// <summary>
        /// Set only by the layout-id constructor; the JNI-handle constructor leaves it at 0.
        /// </summary>
        readonly int _rootLayoutId;
        Android.Views.View _rootContentView;

        /// <summary>
        /// Makes Dispose run its cleanup once, however many times it is called.
        /// </summary>
        bool _disposed;

        string _title;

        /// <summary>
        /// Pending toolbar logo load; it is cancelled before a new one starts and on dispose, so an
        /// older load cannot overwrite a newer logo.
        /// </summary>
        IScheduledWork _toolbarIconLoaderWork;

        protected ContentFragment(int layoutId)
        {
            _rootLayoutId = layoutId;
        }

        /// <summary>
        /// Used when the runtime wraps an existing Java object; no layout id is recorded on this
        /// path.
        /// </summary>
        protected ContentFragment(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region DISPOSE

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // Managed cleanup runs only on an explicit dispose, not on the finalizer path.
            if (disposing)
            {
                CancelToolbarIconLoaderWork();
            }

            base.Dispose(disposing);
        }

        #endregion DISPOSE

        #region VIEW LIFECYCLE

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The layout is inflated with attachToRoot false, so its root layout params come from
            // the XML while the view stays detached until it is added to the frame below.
            _rootContentView = this.BindingInflate(_rootLayoutId, container, false);
            ContentFrameLayout.AddView(_rootContentView, new Android.Views.ViewGroup.LayoutParams(_rootContentView.LayoutParameters.Width, _rootContentView.LayoutParameters.Height));

            // Update the layout params.
            var layoutParams = ContentFrameLayout.LayoutParameters;
            // Copies the content root's width and height onto the frame and onto the returned
            // view, so the whole chain sizes like the layout's root; a wrap_content content root
            // makes the frame and outer view wrap as well.
            layoutParams.Width = _rootContentView.LayoutParameters.Width;
            layoutParams.Height = _rootContentView.LayoutParameters.Height;

            ContentFrameLayout.LayoutParameters = layoutParams;
            view.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(_rootContentView.LayoutParameters.Width, _rootContentView.LayoutParameters.Height);

            return view;
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            View.SetBackgroundColor(Android.Graphics.Color.White);
            // Items are cleared before subclasses add theirs after calling base, and OnResume then
            // builds the menu from whatever they added.
            NavigationToolbarItems.Clear();
        }

        public override void OnResume()
        {
            base.OnResume();

            ((MvxObservableCollection<NavigationToolbarItem>)NavigationToolbarItems).CollectionChanged += NavigationToolbarItems_CollectionChanged;

            // The toolbar is shared with other pages, so menu and title are rebuilt on each resume
            // in case another page changed them.
            UpdateNavigationToolbarMenu();
            UpdateNavigationToolbarTitle(Title);

            if (NavigationToolbar != null)
            {
                NavigationToolbar.NavigationClick += Toolbar_NavigationClick;
            }

            // Hands this page's icon preference to the parent that owns the toolbar.
            var navigationFragment = ParentFragment as INavigationFragment;
            if (navigationFragment != null)
            {
                navigationFragment.HidesNavigationIcon = HidesNavigationIcon;
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            ((MvxObservableCollection<NavigationToolbarItem>)NavigationToolbarItems).CollectionChanged -= NavigationToolbarItems_CollectionChanged;

            // Dismisses the soft keyboard of whichever view has focus, so it does not stay open
            // after the page leaves.
            var inputMethodManager = Activity.GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
            var focusedView = View.FindFocus();
            if (focusedView != null)
            {
                inputMethodManager.HideSoftInputFromWindow(focusedView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }

            // Mirrors the subscription in OnResume, so repeated resumes never attach the handler
            // twice.
            if (NavigationToolbar != null)
            {
                NavigationToolbar.NavigationClick -= Toolbar_NavigationClick;
            }
        }

        /// <summary>
        /// A pager page that becomes the shown page while resumed takes the shared toolbar over.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);

            if (menuVisible && IsResumed)
            {
                UpdateNavigationToolbarMenu();
                UpdateNavigationToolbarTitle(Title);
            }
        }

        #endregion VIEW LIFECYCLE

        void Toolbar_NavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
        {
            OnBackPressed();
        }

        void NavigationToolbarItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removed items are unhooked here, and added items are hooked by the rebuild. A Reset
            // carries no OldItems, so those items are unhooked later in MenuItem_PropertyChanged
            // instead.
            if (e.OldItems != null)
            {
                foreach (NavigationToolbarItem oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= MenuItem_PropertyChanged;
                }
            }

            UpdateNavigationToolbarMenu();
        }

        void UpdateNavigationToolbarTitle(string title)
        {
            if (NavigationToolbar == null)
            {
                return;
            }

            NavigationToolbar.Title = title;
        }

        void UpdateNavigationToolbarMenu()
        {
            if (NavigationToolbar == null)
            {
                return;
            }

            var menu = NavigationToolbar.Menu;
            var navigationItems = NavigationToolbarItems.ToList();

            // Every item is first unhooked and then hooked again below, so each item keeps exactly
            // one handler however many rebuilds run.
            foreach (var item in navigationItems)
            {
                item.PropertyChanged -= MenuItem_PropertyChanged;
            }

            menu.Clear();

            foreach (var item in navigationItems)
            {
                // Hidden items stay subscribed, so changing their visibility later triggers a
                // rebuild that shows them.
                item.PropertyChanged += MenuItem_PropertyChanged;

                if (item.Visibility != Android.Views.ViewStates.Visible)
                {
                    continue;
                }

                var menuItem = menu.Add(item.Title);
                menuItem.SetShowAsAction(Android.Views.ShowAsAction.Always);
                // The listener calls the item's action and consumes the click.
                menuItem.SetOnMenuItemClickListener(new MenuItemClickListener(item.ExecuteAction));
                menuItem.SetEnabled(item.IsEnabled);
                menuItem.SetTitle(item.Title);
                menuItem.SetIcon(this.Context.GetDrawableByName(item.IconResource));

                // Enabled items get the theme's contrast tint and disabled ones get gray.
                if (item.IsEnabled)
                {
                    menuItem.SetTintColor(Colors.AppPrimaryContrastColor.ToPlatformColor());
                }
                else
                {
                    menuItem.SetTintColor(Colors.AppGrayColor.ToPlatformColor());
                }
            }
        }

        void MenuItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var changedItem = sender as NavigationToolbarItem;
            // An item no longer in the list detaches itself on its first change. This also covers
            // items dropped by a Reset.
            if (changedItem != null && !NavigationToolbarItems.Contains(changedItem))
            {
                changedItem.PropertyChanged -= MenuItem_PropertyChanged;
                return;
            }

            // The menu is rebuilt again in OnResume, so changes made while paused are applied then.
            if (!IsResumed)
            {
                return;
            }

            UpdateNavigationToolbarMenu();
        }

        void CancelToolbarIconLoaderWork()
        {
            try
            {
                // Any exception from cancelling is ignored, so disposal and a new icon request
                // still go ahead.
                _toolbarIconLoaderWork?.Cancel();
            }
            catch
            {

            }
        }

        #region PUBLIC METHODS

        public TView FindViewById<TView>(int viewId)
            where TView : Android.Views.View
        {
            // Searches only the inflated content, not the base container. It needs OnCreateView to
            // have run first.
            return _rootContentView.FindViewById<TView>(viewId);
        }

        public virtual bool OnBackPressed()
        {
            var navigationService = MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            // The close is started but not awaited, and the press is always reported as handled.
            _ = navigationService.Close(this.ViewModel);

            return true;
        }

        public INavigationFragment NavigationFragment
        {
            get
            {
                return ParentFragment as INavigationFragment;
            }
        }

        /// <summary>
        /// Pages of a view pager share their parent's toolbar; only the shown page, whose menu is
        /// visible, drives it.
        /// </summary>
        public AndroidX.AppCompat.Widget.Toolbar NavigationToolbar
        {
            get
            {
                // Returns null when this page's menu is hidden or the parent is not a navigation
                // fragment, so every toolbar update becomes a no-op.
                return IsMenuVisible ? NavigationFragment?.NavigationToolbar : null;
            }
        }

        public bool HidesNavigationIcon { get; set; } = false;

        public bool NavigationToolbarHidden
        {
            get
            {
                if (NavigationFragment == null)
                {
                    // With no parent navigation fragment the toolbar counts as hidden, and writes
                    // to it are ignored.
                    return true;
                }

                return NavigationFragment.NavigationToolbarHidden;
            }

            set
            {
                if (NavigationFragment == null)
                {
                    return;
                }

                NavigationFragment.NavigationToolbarHidden = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;

                // A non-empty title clears the logo, and a loaded logo clears the title, so only
                // one of them shows. Setting null or empty leaves any logo in place.
                if (!string.IsNullOrEmpty(_title))
                {
                    SetNavigationToolbarIcon(null);
                }

                UpdateNavigationToolbarTitle(value);
            }
        }

        [Obsolete("Please use Title property to set NavigationToolbar title.")]
        public void SetNavigationToolbarTitle(string title)
        {
            this.Title = title;
        }

        public void SetNavigationToolbarIcon(string resourceName)
        {
            // Cancelling first keeps a slower earlier load from replacing this request's result.
            CancelToolbarIconLoaderWork();

            if (NavigationToolbar == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(resourceName))
            {
                // A null or empty resource name only clears the logo on the main thread.
                _ = InvocationManager.InvokeOnMainThreadAsync(() =>
                {
                    NavigationToolbar.Logo = null;
                });

                return;
            }

            var loader = resourceName.GetImageLoader();
            if (loader == null)
            {
                return;
            }

            // An off-screen ImageView serves only as the load target, and its drawable is copied
            // to the toolbar.
            var imageView = new Android.Widget.ImageView(Context);

            // Wait for success result in order to update UI.
            _toolbarIconLoaderWork = loader
                .Success(() =>
                {
                    _ = InvocationManager.InvokeOnMainThreadAsync(() =>
                    {
                        // Setting Title to null does not call this method again, because the
                        // setter clears the logo only for non-empty titles.
                        if (imageView.Drawable != null)
                        {
                            // IF logo is set, title should be revomed.
                            Title = null;
                        }

                        // NavigationToolbar is read again because the page may have lost menu
                        // visibility during the load.
                        var toolbar = NavigationToolbar;
                        if (toolbar == null)
                        {
                            return;
                        }

                        toolbar.Logo = imageView.Drawable;
                    });
                })
                .Error(exception =>
                {

                })
                .Into(imageView);
        }

        #endregion PUBLIC METHODS

        #region PROPERTIES

        /// <summary>
        /// Exposed as IList, but the lifecycle methods cast it back to MvxObservableCollection to
        /// watch for changes.
        /// </summary>
        public IList<NavigationToolbarItem> NavigationToolbarItems { get; } = new MvxObservableCollection<NavigationToolbarItem>();

        protected IAppColorTheme AppColorTheme
        {
            get
            {
                return AppConfigManager.RemoteConfig.Colors;
            }
        }

        IAppColorTheme Colors
        {
            get
            {
                return AppConfigManager.RemoteConfig.Colors;
            }
        }

        /// <summary>
        /// Both services are resolved from the IoC container when the fragment is constructed.
        /// </summary>
        protected IInvocationManager InvocationManager { get; } = MvvmCross.Mvx.IoCProvider.Resolve<IInvocationManager>();

        protected IAppConfigManager AppConfigManager { get; } = MvvmCross.Mvx.IoCProvider.Resolve<IAppConfigManager>();

        #endregion PROPERTIES

        class MenuItemClickListener : Java.Lang.Object, Android.Views.IMenuItemOnMenuItemClickListener
        {
            readonly Action _handler;

            public MenuItemClickListener(Action handler)
            {
                _handler = handler;
            }

            public bool OnMenuItemClick(Android.Views.IMenuItem item)
            {
                // Returning true marks the click as handled.
                _handler();
                return true;
            }
        }
    }

    /// <summary>
    /// Adds typed view model access and binds the fragment's network status to the view model's.
    /// </summary>
    public abstract class ContentFragment<TViewModel> : ContentFragment, MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>
        where TViewModel : class, INetworkStatusMonitoringViewModel
    {
        protected ContentFragment(int rootLayoutId)
            : base(rootLayoutId)
        {
        }

        protected ContentFragment(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            // The cast throws if the bound view model is not a TViewModel.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        public MvxFluentBindingDescriptionSet<MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>, TViewModel>();
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Bindings are set after the base has cleared the toolbar items and set up the view.
            SetBindings();
        }

        void SetBindings()
        {
            var bindingSet = CreateBindingSet();
            bindingSet.Bind(this).For(fragment => fragment.CurrentNetworkStatus).To(vm => vm.CurrentNetworkStatus);
            bindingSet.Apply();
        }
    }
}
