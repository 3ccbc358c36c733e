/*
 * Shows the home feed for HomeViewModel. Once the view exists it sets up the toolbar title or
 * icon, the preloader, the list and a toolbar item, and only then binds that item and the list
 * header to the view model. The preloader is removed at setup when the view model says no
 * preloader is needed or the first feed item is already loaded. Otherwise the page listens to
 * PropertyChanged and removes it the first time IsFirstFeedItemLoaded becomes true. Two nested
 * template selectors map each feed item, and the view model itself for the header, to a layout
 * resource id that doubles as the list view type.
 */
using System.ComponentModel;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using MvvmCross.Base;
using static Android.Views.ViewGroup;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.Views.Renderers;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;
using ListView = PrivoDex.Droid.Controls.ListView;

namespace PrivoDex.Droid.Views
{
    [Preserve(AllMembers = true)]
    [ViewPagerFragmentPresentation(Tag = "ViewPager")]
    [Register("HomePage")]
    public class HomePage : ContentFragment<HomeViewModel>
    {
        /// <summary>
        /// Created in SetupView and bound in SetBindings, so it must exist before the bindings are
        /// made.
        /// </summary>
        private NavigationToolbarItem _channelManagementToolbarItem;
        private ListView _listView;

        /// <summary>
        /// Makes Dispose run once. A second call returns early instead of touching _listView, which
        /// the first call set to null.
        /// </summary>
        private bool _disposed;

        public HomePage() : base(Resource.Layout.HomePage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // SetupView must come first because SetBindings targets _channelManagementToolbarItem
            // and _listView, which SetupView assigns. Swapping the two calls would bind to null
            // targets.
            SetupView();
            SetBindings();
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (disposing)
            {
                // The handler is removed whether or not SetupView subscribed it; removing a
                // delegate that was never added leaves the event unchanged.
                var viewModel = ViewModel;
                if (viewModel != null)
                {
                    viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                }

                // Releases the list and clears the field, so a repeated dispose cannot reach the
                // released view.
                _listView.Dispose();
                _listView = null;
            }

            base.Dispose(disposing);
        }

        private void SetupView()
        {
            // A null or empty title shows the remote header image as the toolbar icon instead of a
            // text title.
            if (string.IsNullOrEmpty(ViewModel.Title))
            {
                SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));
            }
            else
            {
                Title = ViewModel.Title;
            }

            // For example, ShouldShowFeedPreloader false removes the preloader now.
            // ShouldShowFeedPreloader true with IsFirstFeedItemLoaded false keeps it and
            // subscribes, so ViewModel_PropertyChanged removes it later.
            if (!ViewModel.ShouldShowFeedPreloader || ViewModel.IsFirstFeedItemLoaded)
            {
                RemoveListPreloaderView();
            }
            else
            {
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }

            var separatorDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            // Tints the separator drawable with the remote-config gray color in SrcAtop mode
            // before handing it to the list.
            separatorDrawable.SetColorFilterSrcAtop(AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor(),
                true);

            _listView = FindViewById<ListView>(Resource.Id.ListView);
            // FeedCardSize is read once here. A later change on the view model does not reach the
            // selector.
            _listView.ItemTemplateSelector = new ChannelFeedItemListTemplateSelector(ViewModel.FeedCardSize);
            _listView.SetSeparator(separatorDrawable);

            // Header template and header click are set only when a promoted item can be shown. The
            // click lambda reads PromotedItem when it runs, not when the command is created.
            if (ViewModel.CanShowPromotedItem)
            {
                _listView.HeaderTemplateSelector = new ChannelFeedItemListHeaderTemplateSelector();
                _listView.HeaderClick = new MvxCommand(() => { ViewModel.SelectFeedItemCommand.Execute(ViewModel.PromotedItem); });
            }

            _channelManagementToolbarItem = new NavigationToolbarItem
            {
                IconResource = "morebuttonicon24.png"
            };
            NavigationToolbarItems.Add(_channelManagementToolbarItem);
        }

        private void SetBindings()
        {
            var set = CreateBindingSet();
            set.Bind(_channelManagementToolbarItem).For(toolbarItem => toolbarItem.Command)
                .To(vm => vm.OpenChannelManagementCommand);
            set.Bind(_channelManagementToolbarItem).For(toolbarItem => toolbarItem.Visibility)
                .To(vm => vm.IsChannelManagementEnabled).WithConversion("Visibility");
            // The header's data context is the whole view model, which is why the header selector
            // casts its item to HomeViewModel.
            set.Bind(_listView).For(listView => listView.HeaderDataContext).To(vm => vm);
            set.Apply();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores every property change except IsFirstFeedItemLoaded.
            if (!e.PropertyName.Equals(nameof(ViewModel.IsFirstFeedItemLoaded)))
            {
                return;
            }

            // A change to false leaves the preloader in place and keeps listening.
            if (!ViewModel.IsFirstFeedItemLoaded)
            {
                return;
            }
            
            // Unsubscribes before removing, so the preloader is removed only once even if the flag
            // is raised again.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            RemoveListPreloaderView();
        }

        private void RemoveListPreloaderView()
        {
            var preloaderView = FindViewById<ViewGroup>(Resource.Id.HomePagePreloader);
            preloaderView.RemoveFromParent();
        }

        private class ChannelFeedItemListTemplateSelector : IMvxTemplateSelector
        {
            private readonly FeedCardSize _feedCardSize;

            public ChannelFeedItemListTemplateSelector(FeedCardSize feedCardSize)
            {
                _feedCardSize = feedCardSize;
            }

            /// <summary>
            /// Neither method of this selector reads this property.
            /// </summary>
            public int ItemTemplateId { get; set; }

            public int GetItemLayoutId(int fromViewType)
            {
                // GetItemViewType already returns layout resource ids, so the view type is
                // returned unchanged as the layout.
                return fromViewType;
            }

            public int GetItemViewType(object forItemObject)
            {
                var item = forItemObject as ChannelFeedItem;
                // Normal card size always uses the single standard cell, whatever the thumbnail
                // ratio.
                if (_feedCardSize == FeedCardSize.Normal)
                {
                    return Resource.Layout.ChannelFeedItemViewCell;
                }

                // Other sizes choose a cell by ratio string. For example "16:9" gives
                // ChannelFeedItem169ViewCell, while "1:1" or any unmatched string such as "3:2"
                // gives ChannelFeedItem11ViewCell.
                switch (item.GetPreviewThumbnailCompatibleAspectRatioAsString())
                {
                    case "5:4":
                        return Resource.Layout.ChannelFeedItem54ViewCell;
                    case "1:1.41":
                        return Resource.Layout.ChannelFeedItem114ViewCell;
                    case "16:9":
                        return Resource.Layout.ChannelFeedItem169ViewCell;
                    case "4:5":
                        return Resource.Layout.ChannelFeedItem45ViewCell;
                    case "1:1":
                    default:
                        return Resource.Layout.ChannelFeedItem11ViewCell;
                }
            }
        }

        private class ChannelFeedItemListHeaderTemplateSelector : IMvxTemplateSelector
        {
            public int ItemTemplateId { get; set; }

            public int GetItemLayoutId(int fromViewType)
            {
                return fromViewType;
            }

            public int GetItemViewType(object forItemObject)
            {
                var item = forItemObject as HomeViewModel;
                // The portrait header layout is used only when a promoted item exists and has a
                // portrait thumbnail. A null PromotedItem gets the standard header layout.
                if (item.PromotedItem != null && item.PromotedItem.HasPortraitThumbnail)
                {
                    return Resource.Layout.PromotedChannelFeedItemListHeaderPortraitView;
                }

                return Resource.Layout.PromotedChannelFeedItemListHeaderView;
            }
        }
    }
}
