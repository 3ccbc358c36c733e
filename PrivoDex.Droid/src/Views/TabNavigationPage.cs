/*
 * Hosts the app's tabs as a bottom navigation bar over a ViewPager, built from the view model's
 * Tabs collection. Each tab gets a menu item whose id is its index plus one. Only non-modal tabs
 * get pager pages, at pager indices 0 to n-1, and _tabPageIndexMapping records each tab's pager
 * index, or -1 for a modal tab. Taps, swipes, back presses, Tabs collection changes and sign-out
 * all go through this mapping to keep the menu's checked item and the pager position in step.
 * Pages pushed later are appended after the tab pages.
 */
using System.Collections.Specialized;
using System.Linq;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.BottomNavigation;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Framework;
using MvvmCross;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace PrivoDex.Droid.Views
{
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using Android.OS;
    using Android.Views;
    using Android.Runtime;
    using MvvmCross.Presenters.Attributes;
    using MvvmCross.Platforms.Android.Presenters.Attributes;
    using MvvmCross.Platforms.Android.Binding.BindingContext;
    using System;
    using MvvmCross.Platforms.Android.Views;
    using MvvmCross.Platforms.Android.Views.ViewPager;
    using MvvmCross.ViewModels;
    using MvvmCross.Views;
    using Android.Content.Res;
    using System.Collections.Generic;
    using Xamarin.Essentials;
    using Android.Graphics.Drawables;
    using AndroidX.AppCompat.View.Menu;

    /// <summary>
    /// Root page that pairs a bottom tab bar with a ViewPager; modal tabs get a menu item but no
    /// pager page. The shown page drives the toolbar above the pager.
    /// </summary>
    [RootFragmentPresentation(RootPresentationOptions.FormSheet, backStackType: MvxPopBackStack.Inclusive)]
    [Register(nameof(TabNavigationPage))]
    public class TabNavigationPage : MvxFragment<TabNavigationViewModel>, BottomNavigationView.IOnNavigationItemSelectedListener, PrivoDex.Controls.Droid.Controls.INavigationFragment
    {
        private BottomNavigationView _bottomNavigationView;
        private ViewPager _viewPager;
        /// <summary>
        /// This is false until the first SelectDefaultTab call, which uses StartupTabIndex; later
        /// calls use DefaultTabIndex. For example, with tabs [Feed, Compose (modal), Following],
        /// the mapping is {0:0, 1:-1, 2:1}.
        /// </summary>
        private bool _startupTabPresented;
        private Dictionary<int, int> _tabPageIndexMapping = new Dictionary<int, int>();
        /// <summary>
        /// The pager index that pages pushed from the selected tab start at; pages below it were
        /// pushed from a tab that was left, and Back does not step into them.
        /// </summary>
        private int _firstPushedPageIndex;
        /// <summary>
        /// This guards Dispose, so the second and later calls return before touching fields that
        /// the first call set to null.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The colors are read again from the current remote config on each access.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

		public TabNavigationPage()
		{
		}

        public AndroidX.AppCompat.Widget.Toolbar NavigationToolbar { get; private set; }

        public bool HidesNavigationIcon { get; set; }

        public bool NavigationToolbarHidden
        {
            // Any state other than Visible counts as hidden. Setting the property to true uses
            // Gone, so the toolbar also gives up its layout space.
            get => NavigationToolbar.Visibility != ViewStates.Visible;
            set => NavigationToolbar.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

		
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The base view is discarded; the page is inflated with BindingInflate so that
            // MvvmCross bindings in the layout are applied.
            var view = this.BindingInflate(Resource.Layout.TabNavigationPage, null);
            _bottomNavigationView = view.FindViewById<BottomNavigationView>(Resource.Id.BottomNavigationView);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.ViewPager);
            NavigationToolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.ActionBar);
            SetupView();
            // The handlers are removed before they are added, so a view that is created again does
            // not subscribe them twice to the same view model.
            ViewModel.UserSignedOut -= ViewModel_UserSignedOut;
            ViewModel.Tabs.CollectionChanged -= Tabs_CollectionChanged;
            ViewModel.UserSignedOut += ViewModel_UserSignedOut;
            ViewModel.Tabs.CollectionChanged += Tabs_CollectionChanged;
            // This must run after SetupView, because selecting a tab reads the mapping and the
            // menu items that CreateOrUpdateTabs builds.
            SelectDefaultTab();

            return view;
        }

        public bool OnNavigationItemSelected(IMenuItem item)
        {
            var tabIndex = GetTabIndex(item);
            Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackTabNavigationEvent($"Navigated To {ViewModel.Tabs[tabIndex].Title}");
            // The listener returns false for a modal tab, so the bar does not show that tab as
            // selected while its command opens it.
            return SelectTabAt(tabIndex, true);
        }

        /// <summary>
        /// A page pushed past the tabs' pages (a sub-channel list, a channel's feed) closes and the
        /// page below it, when pushed from the same tab, or the selected tab's page, is shown; a tab's
        /// own page leaves the back press unhandled. The page closes while it is shown, as a page the
        /// pager has let go off screen has no view to be found by.
        /// </summary>
        public bool OnBackPressed()
        {
            // The tab pages fill pager indices from 0 up to this count, so any index at or above
            // it is a pushed page.
            var tabPageCount = _tabPageIndexMapping.Count(m => m.Value != -1);
            var pageIndex = _viewPager.CurrentItem;
            if (pageIndex < tabPageCount || !((_viewPager.Adapter as AppMvxCachingFragmentStatePagerAdapter)?.FragmentsInfo[pageIndex].CachedFragment is PrivoDex.Controls.Droid.Controls.IOnBackPressHandlerFragment page))
                return false;
            // For example, with 3 tab pages, _firstPushedPageIndex at 4 and the pager at 5, the
            // page shown next is 4. With the pager at 4, Max(3,4) is not exceeded, so the selected
            // tab's own page is shown; its index comes from the checked menu id minus one.
            var shownPageIndex = pageIndex > Math.Max(tabPageCount, _firstPushedPageIndex) ? pageIndex - 1 : _tabPageIndexMapping.GetValueOrDefault(_bottomNavigationView.SelectedItemId - 1);
            var handled = page.OnBackPressed();
            // The page is closed before the pager moves, and the move is not animated.
            _viewPager.SetCurrentItem(shownPageIndex, false);
            return handled;
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;
            // The view model can outlive this page, so its events are unhooked here along with the
            // listeners on the views.
            if (disposing)
            {
                ViewModel.UserSignedOut -= ViewModel_UserSignedOut;
                ViewModel.Tabs.CollectionChanged -= Tabs_CollectionChanged;
                _bottomNavigationView.SetOnNavigationItemSelectedListener(null);
                _bottomNavigationView.Dispose();
                _bottomNavigationView = null;
                _viewPager.PageSelected -= ViewPager_PageSelected;
                _viewPager.Dispose();
                _viewPager = null;
                _tabPageIndexMapping = null;
            }

            base.Dispose(disposing);
        }

        protected TabNavigationPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void SetupView()
        {
            // Tabs are built before the listeners are attached, so building the menu does not
            // trigger any selection handling.
            CreateOrUpdateTabs();
            // The same list colors both icons and labels: gray when unchecked and the secondary
            // color when checked.
            _bottomNavigationView.ItemIconTintList = GetBottomNavigationColorStateList();
            _bottomNavigationView.ItemTextColor = GetBottomNavigationColorStateList();
            _bottomNavigationView.SetOnNavigationItemSelectedListener(this);
            _viewPager.PageSelected += ViewPager_PageSelected;
        }

        private void CreateOrUpdateTabs()
        {
            CreateOrUpdateViewPagerAdapter();

            var menu = _bottomNavigationView.Menu;
            // The menu and the mapping are both rebuilt from scratch on every call, so they always
            // describe the current Tabs collection.
            menu.Clear();
            _tabPageIndexMapping.Clear();

            var currentPageIndex = 0;
            for (int i = 0; i < ViewModel.Tabs.Count; i++)
            {
                var tab = ViewModel.Tabs[i];
                var imageId = Context.GetDrawableIdByName(tab.ImageFile);
                // The ids start at 1; GetTabIndex and GetMenuItem undo this offset.
                menu.Add(0, GetMenuItemId(i), 0, tab.Title).SetIcon(imageId);

                if (tab.IsModal)
                {
                    _tabPageIndexMapping.Add(i, -1);
                }
                else
                {
                    _tabPageIndexMapping.Add(i, currentPageIndex);
                    currentPageIndex++;
                }
            }
            // The limit equals the number of tab pages, which are pages 0 to n-1, so every tab
            // page stays loaded whichever one is shown.
            _viewPager.OffscreenPageLimit = _tabPageIndexMapping.Count(m => m.Value != -1);
        }

        private void CreateOrUpdateViewPagerAdapter()
        {
            // An existing adapter is reused; one is created only on the first call.
            if (_viewPager.Adapter is not AppMvxCachingFragmentStatePagerAdapter pagerAdapter)
            {
                pagerAdapter = new AppMvxCachingFragmentStatePagerAdapter(Context, ChildFragmentManager, new List<MvxViewPagerFragmentInfo>());
                _viewPager.Adapter = pagerAdapter;
            }

            var regularTabs = ViewModel.Tabs.Where(tab => !tab.IsModal).ToList();
            var tabsViewModelTypes = regularTabs.Select(tab => tab.ViewModelType).ToList();
            var fragmentInfosViewModelTypes = pagerAdapter.FragmentsInfo.Select(info => info.Request.ViewModelType).ToList();
            // The comparison covers every entry in the adapter. If pushed pages are present, the
            // lists differ and the rebuild below removes them.
            if (tabsViewModelTypes.SequenceEqual(fragmentInfosViewModelTypes))
                return;

            var tabsFragmentsInfos = regularTabs.Select(CreateTabFor).ToList();
            pagerAdapter.FragmentsInfo.Clear();
            pagerAdapter.FragmentsInfo.AddRange(tabsFragmentsInfos);
            pagerAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// The tab's view model is loaded and initialized when the tab is created, not when its
        /// page is first shown. The request carries this instance, so the fragment is bound to it.
        /// </summary>
        private MvxViewPagerFragmentInfo CreateTabFor(ITabNavigationItem tab)
        {
            var request = new MvxViewModelInstanceRequest(tab.ViewModelType);
            var loader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
            var viewsContainer = Mvx.IoCProvider.Resolve<IMvxViewsContainer>();
            var fragmentType = viewsContainer.GetViewType(tab.ViewModelType);
            var instanceInfo = new MvxViewPagerFragmentInfo(tab.Title, fragmentType.FragmentJavaName(), fragmentType, request);
            request.ViewModelInstance = loader.LoadViewModel(request, null, null);
            request.ViewModelInstance.Initialize();

            return instanceInfo;
        }

        private ColorStateList GetBottomNavigationColorStateList()
        {
            // A negated attribute matches when that state is absent. The first matching state set
            // wins, which gives unchecked items gray and checked items the secondary color.
            return new ColorStateList(new[]
            {
                new[] { -Android.Resource.Attribute.StateChecked },
                new[] { Android.Resource.Attribute.StateChecked }
            }, new int[]
            {
                Colors.AppGrayColor.ToPlatformColor(),
                Colors.AppSecondaryColor.ToPlatformColor()
            });
        }

        /// <summary>
        /// Syncs the menu after a swipe. Modal tabs map to -1 and never match a pager position, so
        /// only regular tabs are found; a page pushed past the tabs' pages keeps the tab it was
        /// opened from selected.
        /// </summary>
        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            if (!_tabPageIndexMapping.ContainsValue(e.Position))
                return;

            // Only pager positions of tab pages reach this line. For example, with mapping {0:0,
            // 1:-1, 2:1}, position 1 gives tab 2.
            var tabIndex = _tabPageIndexMapping.FirstOrDefault(m => m.Value == e.Position).Key;
            var tabMenuItem = GetMenuItem(tabIndex);
            if (tabMenuItem.IsChecked)
                return;

            tabMenuItem.SetChecked(true);
        }

        private void ViewModel_UserSignedOut(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread, so the return to the default tab is
            // posted to the main thread.
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                SelectDefaultTab();
            });
        }

        private void Tabs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                // The selected tab is taken from the pager position before the rebuild. If the
                // pager shows a pushed page, nothing matches and FirstOrDefault yields tab 0.
                var selectedTabIndex = _tabPageIndexMapping.FirstOrDefault(tp => tp.Value == _viewPager.CurrentItem).Key;
                CreateOrUpdateTabs();
                var selectedMenuItem = GetMenuItem(selectedTabIndex);
                if (!selectedMenuItem.IsChecked)
                    selectedMenuItem.SetChecked(true);
            });
        }

        private bool SelectTabAt(int tabIndex, bool smoothScroll)
        {
            var tab = ViewModel.Tabs[tabIndex];
            if (tab.IsModal)
            {
                // A modal tab runs its command and leaves the pager where it is.
                ViewModel.SelectModalTabCommand.Execute(tab);
                return false;
            }

            var viewPagerCurrentItemIndex = _tabPageIndexMapping.GetValueOrDefault(tabIndex);
            // Pages pushed after this selection start at the adapter's current count. For example,
            // with 3 tab pages and 2 pages pushed from another tab, new pushes start at 5, and
            // Back from 5 goes to this tab's page instead of 4.
            _firstPushedPageIndex = _viewPager.Adapter.Count;
            if (_viewPager.CurrentItem != viewPagerCurrentItemIndex)
                _viewPager.SetCurrentItem(viewPagerCurrentItemIndex, smoothScroll);
            var menuItem = GetMenuItem(tabIndex);
            if (!menuItem.IsChecked)
                menuItem.SetChecked(true);
            return true;
        }

        private void SelectDefaultTab()
        {
            if (_startupTabPresented)
            {
                SelectTabAt(ViewModel.DefaultTabIndex, true);
            }
            else
            {
                _startupTabPresented = true;
                SelectTabAt(ViewModel.StartupTabIndex, true);
                // If the startup tab is modal, its command has already run, and the default tab is
                // then selected underneath it.
                if (ViewModel.Tabs[ViewModel.StartupTabIndex].IsModal)
                    SelectTabAt(ViewModel.DefaultTabIndex, true);
            }
        }

        private int GetTabIndex(IMenuItem item)
        {
            return item.ItemId - 1;
        }

        private int GetMenuItemId(int tabIndex)
        {
            return tabIndex + 1;
        }

        private IMenuItem GetMenuItem(int tabIndex)
        {
            return _bottomNavigationView.Menu.FindItem(tabIndex + 1);
        }
    }
}
