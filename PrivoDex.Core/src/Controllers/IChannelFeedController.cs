/*
 * A feed contract that combines a full refresh, restoring items from the persistent store, and a
 * refresh or fetch of a single item by channel id and item id. Limits for refreshed feed items and
 * search results can be set, and some overloads take an isHighPriority flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Controllers
{
    public interface IChannelFeedController
    {
        int FeedItemsRefreshLimit { get; set; }
        int SearchResultsLimit { get; set; }
        Task Refresh(CancellationToken cancellationToken);
        Task<IEnumerable<ChannelFeedItem>> RestoreFromPersistentStore();
        Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, CancellationToken cancellationToken);
        Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken);
        Task FetchItemById(Guid channelId, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken);
    }
}
