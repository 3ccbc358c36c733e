/*
 * Shows the channel feed items that are available offline, kept in step with the shared feed
 * model. The constructor wraps channelFeedModel.FeedItems in a filtering, sorting collection. Each
 * change to that collection raises a property change for ShowEmptyListHeaderMessage, so the
 * placeholder appears or hides as items come and go. ViewDestroy removes that handler again.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using PrivoDex.Core.ApiLib.Localization;

namespace PrivoDex.Core.ViewModels
{
    public class SavedContentViewModel : BaseFeedViewModel
    {
        public SavedContentViewModel(IChannelFeedModel channelFeedModel, INetworkStatusController networkStatusController, OpenDetailPageCommand openDetailPageCommand) : base(networkStatusController, openDetailPageCommand)
        {
            // These property names are handed to the collection together with the source; the
            // filter below reads IsAvailableOffline.
            var sortedPropertyNames = new List<string>
            {
                nameof(ChannelFeedItem.UpdatedDate),
                nameof(ChannelFeedItem.IsAvailableOffline)
            };

            // Sorted in descending order by FeedItemComparer; items whose IsAvailableOffline is
            // false are filtered out.
            SavedItems = new SynchronizedFilterAndSortCollection<ChannelFeedItem>(channelFeedModel.FeedItems, sortedPropertyNames)
            {
                Comparer = new FeedItemComparer(),
                IsSorted = true,
                SortDescending = true,
                Filter = item => item.IsAvailableOffline
            };

            SavedItems.CollectionChanged += SavedItems_CollectionChanged;

            EmptyListHeaderMessage = LocalizationResources.SavedListEmptyPlaceholder;
        }

        public SynchronizedFilterAndSortCollection<ChannelFeedItem> SavedItems { get; }

        /// <summary>
        /// True when no item passes the filter, so the header shows for an empty saved list even
        /// when the feed itself has items.
        /// </summary>
        public override bool ShowEmptyListHeaderMessage => !SavedItems.Any();

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            SavedItems.CollectionChanged -= SavedItems_CollectionChanged;
        }

        #region Private methods

        private void SavedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ShowEmptyListHeaderMessage));
        }

        #endregion
    }
}
