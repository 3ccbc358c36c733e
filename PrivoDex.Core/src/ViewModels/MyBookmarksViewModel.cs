/*
 * Lists the bookmarked channel feed items as a live, sorted collection built over the channel feed
 * model's items. The filter keeps items whose IsBookmarked is true, and FeedItemComparer sorts
 * them with SortDescending set. UpdatedDate and IsBookmarked are the property names given to the
 * collection along with its source. Each change to that collection raises the empty-header flag
 * again. A bookmark refresh request goes through the message broker whenever the view appears and
 * on pull-to-refresh, where IsRefreshingBookmarks stays true until the broker's reply has been
 * awaited.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class MyBookmarksViewModel : BaseFeedViewModel
    {
        private readonly IMessageBroker _messageBroker;
        private bool _isRefreshingBookmarks;

        public MyBookmarksViewModel(
            IMessageBroker messageBroker,
            IChannelFeedModel channelFeedModel,
            INetworkStatusController networkStatusController,
            OpenDetailPageCommand openDetailPageCommand) : base(
            networkStatusController, openDetailPageCommand)
        {
            _messageBroker = messageBroker;
            BookmarkedItems = new SynchronizedFilterAndSortCollection<ChannelFeedItem>(
                channelFeedModel.FeedItems, new[] { nameof(ChannelFeedItem.UpdatedDate), nameof(ChannelFeedItem.IsBookmarked) }.ToList())
            {
                Comparer = new FeedItemComparer(), IsSorted = true, SortDescending = true, Filter = item => item.IsBookmarked
            };

            BookmarkedItems.CollectionChanged += BookmarkedItems_CollectionChanged;

            // The placeholder text is set here, while ShowEmptyListHeaderMessage decides whether
            // it is shown.
            EmptyListHeaderMessage = LocalizationResources.BookmarkListEmptyPlaceholder;
        }

        public SynchronizedFilterAndSortCollection<ChannelFeedItem> BookmarkedItems { get; }

        public bool IsRefreshingBookmarks
        {
            get => _isRefreshingBookmarks;
            set
            {
                if (_isRefreshingBookmarks == value)
                {
                    return;
                }

                _isRefreshingBookmarks = value;
                RaisePropertyChanged(nameof(IsRefreshingBookmarks));
            }
        }

        public IMvxCommand RefreshBookmarksCommand => new MvxCommand(() =>
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                IsRefreshingBookmarks = true;
                await _messageBroker.SendRequest<RefreshBookmarkListMessage, bool>(
                    new RefreshBookmarkListMessage());
                IsRefreshingBookmarks = false;
            }));

        /// <summary>
        /// Overrides the base flag with a check on the filtered list; it is computed on each read
        /// and announced through BookmarkedItems_CollectionChanged.
        /// </summary>
        public override bool ShowEmptyListHeaderMessage => !BookmarkedItems.Any();

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // The request is not awaited and does not touch IsRefreshingBookmarks, so the refresh
            // on appearing runs in the background without a spinner.
            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
                _messageBroker.SendRequest<RefreshBookmarkListMessage, bool>(
                    new RefreshBookmarkListMessage()));
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            // Detaching stops the collection's event from keeping this view model reachable after
            // the view is gone.
            BookmarkedItems.CollectionChanged -= BookmarkedItems_CollectionChanged;
        }

        private void BookmarkedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ShowEmptyListHeaderMessage));
        }
    }
}
