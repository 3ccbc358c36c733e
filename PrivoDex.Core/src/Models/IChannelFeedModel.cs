/*
 * A store contract for feed items held in a synchronized observable collection. Items are upserted
 * or removed one at a time or in bulk, and found by a predicate. UpsertChannelFeedItem returns a
 * bool, the bulk upsert returns a sequence of items, and Reset is also offered.
 */
using System.Collections.Generic;

using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    public interface IChannelFeedModel
    {
        ISynchronizedObservableCollection<ChannelFeedItem> FeedItems { get; }

        bool UpsertChannelFeedItem(ChannelFeedItem feedItem);

        IEnumerable<ChannelFeedItem> UpsertChannelFeedItems(IEnumerable<ChannelFeedItem> feedItems);

        void RemoveChannelFeedItem(ChannelFeedItem feedItem);

        void RemoveChannelFeedItems(IEnumerable<ChannelFeedItem> feedItems);

        ChannelFeedItem FindChannelFeedItem(System.Func<ChannelFeedItem, bool> predicate);

        IEnumerable<ChannelFeedItem> FindChannelFeedItems(System.Func<ChannelFeedItem, bool> predicate);

        void Reset();
    }
}
