/*
 * A refresh contract for channels and feed items, with a settable item limit. Feed items can be
 * refreshed all at once, for one channel, for one user, for one item by id, or for the bookmarked
 * items. The channel and by-id refreshes have overloads that take an isHighPriority flag, and
 * every call is asynchronous with a CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Controllers
{
    public interface IChannelFeedRefreshController
    {
        int FeedItemsRefreshLimit { get; set; }
        Task RefreshChannels(CancellationToken cancellationToken);
        Task RefreshChannels(bool isHighPriority, CancellationToken cancellationToken);
        Task RefreshFeedItems(CancellationToken cancellationToken);
        Task RefreshFeedItemsForChannel(Channel channel, CancellationToken cancellationToken);
        Task RefreshFeedItemsForUser(Guid userId, CancellationToken cancellationToken);
        Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, CancellationToken cancellationToken);
        Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken);
        Task RefreshBookmarkedFeedItems(CancellationToken cancellation);
    }
}
