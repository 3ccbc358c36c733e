/*
 * Bundles what HomeViewModel.Prepare copies into the feed: the channel, title, item filter,
 * promoted-item switch, list limit, empty-list message and card size.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public class HomeViewModelParams
    {
        /// <summary>
        /// Optional arguments that are left out give a limit of 0, a null empty-list message and
        /// small cards; only CurrentChannel and Filter can be changed after construction.
        /// </summary>
        public HomeViewModelParams(Channel channel,
            string title,
            Func<ChannelFeedItem, bool> filter,
            bool canShowPromotedItem,
            int channelFeedItemListLimit = 0,
            string emptyChannelFeedItemListMessage = null,
            FeedCardSize feedCardSize = FeedCardSize.Small)
        {
            Title = title;
            CurrentChannel = channel;
            ChannelFeedItemListLimit = channelFeedItemListLimit;
            CanShowPromotedItem = canShowPromotedItem;
            EmptyChannelFeedItemListMessage = emptyChannelFeedItemListMessage;
            FeedCardSize = feedCardSize;
            Filter = filter;
        }

        public string Title { get; }
        public Channel CurrentChannel { get; set; }
        public int ChannelFeedItemListLimit { get; }
        public bool CanShowPromotedItem { get; }
        public string EmptyChannelFeedItemListMessage { get; }
        public FeedCardSize FeedCardSize { get; }
        public Func<ChannelFeedItem, bool> Filter { get; set; }
    }
}
