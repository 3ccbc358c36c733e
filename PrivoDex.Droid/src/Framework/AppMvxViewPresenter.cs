/*
 * The app's view presenter. On top of activities and plain fragments it shows the app's own
 * presentations: a root screen that takes the main activity's content, a modal or page sheet
 * (a navigation fragment hosting the screen under its own toolbar), and a page of a host's
 * ViewPager. A plain fragment whose host screen sits in a navigation fragment is pushed onto that
 * navigation fragment's stack, and closing the root screen of a navigation fragment dismisses it.
 * A tab pop-to-root hint closes the modals over the tabs and the pages pushed onto them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.Framework.PresentationHints;
using PrivoDex.Droid;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Views;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace PrivoDex.Core.Shared
{
    public class AppMvxViewPresenter : MvxAndroidViewPresenter
    {
        public AppMvxViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
            AddPresentationHintHandler<TabPopToRootPresentationHint>(PopTabToRoot);
        }

        /// <summary>
        /// True when the top activity has a fragment manager that can take a transaction now.
        /// </summary>
        public bool IsFragmentManagerReady
        {
            get
            {
                var manager = CurrentFragmentManager;
                return manager != null && !manager.IsStateSaved && !manager.IsDestroyed;
            }
        }

        public override void RegisterAttributeTypes()
        {
            base.RegisterAttributeTypes();
            AttributeTypesToActionsDictionary.Register<RootFragmentPresentationAttribute>(ShowRootFragment, CloseFragment);
            AttributeTypesToActionsDictionary.Register<ModalFragmentPresentationAttribute>(ShowModalFragment, CloseFragment);
            AttributeTypesToActionsDictionary.Register<PageSheetFragmentPresentationAttribute>(ShowModalFragment, CloseFragment);
        }

        /// <summary>
        /// Clears the back stack as the attribute's flag says (Inclusive: every entry, Exclusive:
        /// all but the first), removes the shown screens (with ClearTopAndRoot also the modals and
        /// sheets) and shows the fragment in FragmentContentId.
        /// </summary>
        protected virtual Task<bool> ShowRootFragment(Type view, RootFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var manager = CurrentFragmentManager;
            if (manager == null)
            {
                Log.Warn($"No activity to show the root {view.Name} in");
                return Task.FromResult(false);
            }

            manager.ExecutePendingTransactions();
            var keptEntries = attribute.PopBackStackImmediateFlag == MvxPopBackStack.Inclusive ? 0 : Math.Min(1, manager.BackStackEntryCount);
            while (manager.BackStackEntryCount > keptEntries && manager.PopBackStackImmediate())
            {
            }

            var tag = attribute.Tag ?? view.FragmentJavaName();
            var fragment = CreateFragment(view);
            SetFragmentViewModel(fragment, request);

            var transaction = manager.BeginTransaction();
            foreach (var shown in manager.Fragments)
            {
                if (shown is DialogFragment && attribute.RootPresentationOption == RootPresentationOptions.FormSheet)
                {
                    continue;
                }

                transaction.Remove(shown);
            }

            transaction.Replace(attribute.FragmentContentId, fragment, tag);
            if (attribute.AddToBackStack)
            {
                transaction.AddToBackStack(tag);
            }

            transaction.Commit();
            manager.ExecutePendingTransactions();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Shows the screen as the root of a new navigation modal (a page sheet for a
        /// PageSheetFragmentPresentation) over the top activity.
        /// </summary>
        protected virtual Task<bool> ShowModalFragment(Type view, ModalFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var manager = CurrentFragmentManager;
            if (manager == null)
            {
                Log.Warn($"No activity to show the modal {view.Name} over");
                return Task.FromResult(false);
            }

            NavigationModalFragment modal = attribute is PageSheetFragmentPresentationAttribute pageSheetAttribute
                ? new NavigationPageSheetFragment { Behaviour = pageSheetAttribute.Behaviour }
                : new NavigationModalFragment();
            modal.FragmentInfo = new ModalFragmentInfo(view, request);
            modal.HidesNavigationIcon = attribute.HidesNavigationIcon;
            // Without an icon name the modal shows the back icon at its root as well.
            modal.CloseIconResourceId = attribute.NavigationIconResourceName == null
                ? int.MinValue
                : CurrentActivity.GetDrawableIdByName(attribute.NavigationIconResourceName);

            var themeId = GetStyleId(attribute.ThemeResourceName);
            if (themeId != 0)
            {
                modal.SetStyle(DialogFragment.StyleNormal, themeId);
            }

            if (attribute.PopBackStackImmediateName != null)
            {
                manager.PopBackStackImmediate(attribute.PopBackStackImmediateName, (int)attribute.PopBackStackImmediateFlag);
            }

            var tag = attribute.Tag ?? view.FragmentJavaName();
            var transaction = manager.BeginTransaction();
            if (attribute.AddToBackStack)
            {
                transaction.AddToBackStack(tag);
            }

            modal.Show(transaction, tag);
            manager.ExecutePendingTransactions();
            return Task.FromResult(true);
        }

        /// <summary>
        /// A host that sits in a navigation fragment takes the new fragment onto that navigation
        /// fragment's stack, in place of the host. The host need not be shown: a navigation modal
        /// whose root screen is of the host type (covered by pages pushed onto it, such as a
        /// wizard's earlier steps) takes it too.
        /// </summary>
        protected override FragmentManager GetFragmentManagerForHost(MvxFragmentPresentationAttribute attribute)
        {
            if (attribute.FragmentHostViewType != null)
            {
                var host = FindFragment(f => attribute.FragmentHostViewType.IsInstanceOfType(f)).Fragment;
                var navigationFragment = host?.ParentFragment as INavigationFragment
                    ?? FindFragment(f => attribute.FragmentHostViewType.IsAssignableFrom((f as NavigationModalFragment)?.FragmentInfo?.FragmentType)).Fragment as INavigationFragment;
                if (navigationFragment != null)
                {
                    return ((Fragment)navigationFragment).ChildFragmentManager;
                }
            }

            return base.GetFragmentManagerForHost(attribute);
        }

        /// <summary>
        /// The root screen of a navigation modal closes with its modal; any other fragment is
        /// popped or removed.
        /// </summary>
        protected override Task<bool> CloseFragment(IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            var (manager, fragment) = FindFragment(f => (f as IMvxView)?.ViewModel == viewModel);
            var modal = fragment?.ParentFragment as NavigationModalFragment;
            if (fragment == null)
            {
                // A root screen covered by screens pushed onto its modal is not shown; the modal still holds its view model.
                modal = FindFragment(f => ((f as NavigationModalFragment)?.FragmentInfo?.Request as MvxViewModelInstanceRequest)?.ViewModelInstance == viewModel).Fragment as NavigationModalFragment;
            }

            if (modal != null && (fragment == null || !IsOnBackStack(manager, fragment.Tag)))
            {
                if (modal.IsAdded && !modal.IsRemoving)
                {
                    modal.Dismiss();
                }

                return Task.FromResult(true);
            }

            return base.CloseFragment(viewModel, attribute);
        }

        /// <summary>
        /// A screen whose view model instance already has a page in the host's pager selects that
        /// page; any other (a new view model, e.g. a sub-channel list) becomes a new page. Without a pager id the pager named ViewPager is
        /// used, found in any shown screen when no host type is given.
        /// </summary>
        protected override Task<bool> ShowViewPagerFragment(Type view, MvxViewPagerFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var pagerId = attribute.ViewPagerResourceId != 0 ? attribute.ViewPagerResourceId : Resource.Id.ViewPager;
            var host = FindFragment(f => (attribute.FragmentHostViewType?.IsInstanceOfType(f) ?? true) && f.View?.FindViewById(pagerId) is ViewPager).Fragment;
            var pager = (host?.View ?? CurrentActivity?.Window?.DecorView)?.FindViewById(pagerId) as ViewPager;
            var manager = host?.ChildFragmentManager ?? CurrentFragmentManager;
            if (pager == null || manager == null)
            {
                Log.Warn($"No view pager for {view.Name}");
                return Task.FromResult(false);
            }

            if (!(pager.Adapter is MvxCachingFragmentStatePagerAdapter adapter))
            {
                adapter = new AppMvxCachingFragmentStatePagerAdapter(host?.Context ?? CurrentActivity, manager, new List<MvxViewPagerFragmentInfo>());
                pager.Adapter = adapter;
            }

            var smoothScroll = (attribute as ViewPagerFragmentPresentationAttribute)?.SmoothScroll ?? false;
            var instance = (request as MvxViewModelInstanceRequest)?.ViewModelInstance;
            var pageIndex = adapter.FragmentsInfo.FindIndex(info => instance != null && (info.Request as MvxViewModelInstanceRequest)?.ViewModelInstance == instance);
            if (pageIndex < 0)
            {
                adapter.FragmentsInfo.Add(new MvxViewPagerFragmentInfo(attribute.Title, attribute.Tag ?? view.FragmentJavaName(), view, request));
                adapter.NotifyDataSetChanged();
                pageIndex = adapter.FragmentsInfo.Count - 1;
            }

            pager.SetCurrentItem(pageIndex, smoothScroll);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Dismisses the modals over the tab page (such as an item whose author's page is shown)
        /// and steps the tab page back, as Back does, until the selected tab's own page shows.
        /// </summary>
        protected virtual Task<bool> PopTabToRoot(TabPopToRootPresentationHint hint)
        {
            foreach (var modal in CurrentFragmentManager?.Fragments.OfType<NavigationModalFragment>().Where(m => m.IsAdded && !m.IsRemoving).ToList() ?? new List<NavigationModalFragment>())
            {
                modal.Dismiss();
            }

            var tabNavigationPage = FindFragment(f => f is TabNavigationPage).Fragment as TabNavigationPage;
            while (tabNavigationPage?.OnBackPressed() == true)
            {
            }

            return Task.FromResult(tabNavigationPage != null);
        }

        private int GetStyleId(string styleName)
        {
            if (string.IsNullOrEmpty(styleName) || CurrentActivity == null)
            {
                return 0;
            }

            return CurrentActivity.Resources.GetIdentifier(styleName.Replace('.', '_'), "style", CurrentActivity.PackageName);
        }

        private static bool IsOnBackStack(FragmentManager manager, string tag)
        {
            return tag != null && Enumerable.Range(0, manager.BackStackEntryCount).Any(i => manager.GetBackStackEntryAt(i).Name == tag);
        }
    }
}
