/*
 * Lists a user's feed items with pull-to-refresh, a header bound to the whole view model, and a
 * toolbar button that opens the user actions page. Where the page appears is decided per request
 * from a presentation value: either inside the feed item detail page or as a page of the tab
 * pager. Back pops the parent fragment's child back stack when it has entries. SetupView
 * configures the list and the toolbar item, then binds them to the view model.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(UserFeedPage))]
    public class UserFeedPage : ListViewFragment<UserFeedViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Kept as a field so SetBindings can bind its Command after SetupView has created the item
        /// and added it to the toolbar.
        /// </summary>
        NavigationToolbarItem _userActionsNavigationToolbarItem;

        public UserFeedPage()
        {

        }

        protected UserFeedPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The caller must put the key PresentationAttributeOverride into the request's
        /// presentation values. Its value is the plain class name of the view model, as nameof
        /// yields it. For example, "FollowedUsersViewModel" places the page in the
        /// TabNavigationPage pager. A missing key or any other value throws.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {           
            if (!request.PresentationValues.TryGetValue("PresentationAttributeOverride", out var overridePresentationAttribute))
            {
                throw new Exception("PresentationAttributeOverride parameter not present.");
            }

            switch (overridePresentationAttribute)
            {
                case nameof(ChannelFeedItemDetailViewModel):
                {
                    return new MvxFragmentPresentationAttribute
                    {
                        FragmentHostViewType = typeof(ChannelFeedItemDetailPage),
                        AddToBackStack = true
                    };
                }

                case nameof(FollowedUsersViewModel):
                {
                    return new ViewPagerFragmentPresentationAttribute
                    {
                        FragmentHostViewType = typeof(TabNavigationPage),
                        ViewPagerResourceId = Resource.Id.ViewPager,
                        AddToBackStack = true
                    };
                }

                default:
                {
                    throw new ArgumentOutOfRangeException("PresentationAttributeOverride parameter has unexpected value.");
                }
            }
        }

        /// <summary>
        /// When pushed onto a parent fragment's child back stack (the feed item detail host), Back
        /// pops it and reports the press as handled; a page of the tabs' pager, which has no entry
        /// there, falls through to the base handling, which closes it.
        /// </summary>
        public override bool OnBackPressed()
        {
            var manager = ParentFragment?.ChildFragmentManager;
            // With no parent fragment the manager is null, the lifted comparison null > 0 is
            // false, and control goes to the base handling.
            if (manager?.BackStackEntryCount > 0)
            {
                manager.PopBackStack();

                return true;
            }
            else
            {
                return base.OnBackPressed();
            }
        }

        protected override void SetupView()
        {
            // The base setup runs first; ListView, RefreshControl and NavigationToolbarItems are
            // used only after it.
            base.SetupView();

            //// Add separator view to the ListView.
            var separator = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            separator.SetColorFilterSrcAtop(AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor(), true);
            ListView.SetSeparator(separator);

            ListView.RegisterViewCellTemplate(Resource.Layout.ChannelFeedItemViewCell, typeof(ChannelFeedItem));
            ListView.HeaderTemplateSelector = new UserFeedListHeaderTemplateSelector();

            _userActionsNavigationToolbarItem = new NavigationToolbarItem
            {
                IconResource = "morebuttonicon24.png"
            };
            NavigationToolbarItems.Add(_userActionsNavigationToolbarItem);

            // Called last, because the bindings target the toolbar item and the list configured
            // above.
            SetBindings();
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<UserFeedPage, UserFeedViewModel>();

            set.Bind(this).For(fragment => fragment.Title)
               .To(vm => vm.Title);

            set.Bind(RefreshControl).For(control => control.Refreshing)
               .To(vm => vm.IsRefreshingUserFeed);

            set.Bind(RefreshControl).For(control => control.RefreshCommand)
               .To(vm => vm.RefreshUserFeedCommand);

            set.Bind(ListView).For(listView => listView.ItemsSource)
               .To(vm => vm.FeedItems);

            set.Bind(ListView).For(listView => listView.ItemClick)
               .To(vm => vm.SelectFeedItemCommand);

            set.Bind(_userActionsNavigationToolbarItem).For(toolbarItem => toolbarItem.Command)
               .To(vm => vm.OpenUserActonsPageCommand);

            // The header gets the view model itself as its data context, so its views can bind to
            // any of the view model's properties.
            set.Bind(ListView).For(listView => listView.HeaderDataContext)
               .To(vm => vm);

            set.Apply();
        }

        /// <summary>
        /// Every header object gets the UserFeedListHeaderView id as its view type, and
        /// GetItemLayoutId hands that type back unchanged. The layout id therefore doubles as the
        /// view type, and all headers use that one layout.
        /// </summary>
        private class UserFeedListHeaderTemplateSelector : IMvxTemplateSelector
        {
            public int ItemTemplateId { get; set; }

            public int GetItemLayoutId(int fromViewType)
            {
                return fromViewType;
            }

            public int GetItemViewType(object forItemObject)
            {
                return Resource.Layout.UserFeedListHeaderView;
            }
        }
    }
}
