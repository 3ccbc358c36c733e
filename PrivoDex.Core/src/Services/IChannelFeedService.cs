/*
 * Declares the app's feed operations: listing channels, and loading, searching and fetching feed
 * items into a ChannelFeedSearchResult. It also covers loading item content as an object or as raw
 * JSON. Items are acted on through likes, bookmarks, comments, reports, unpublishing, publishing
 * and updating. Most reads have an open access twin whose name contains OpenAccess, and several
 * have overloads with an isHighPriority flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IChannelFeedService
    {
        /// <summary>
        /// Channel lists are declared with and without an isHighPriority flag; the open access pair
        /// below mirrors them.
        /// </summary>
        Task<List<Channel>> GetChannels(CancellationToken cancellationToken);

        Task<List<Channel>> GetChannels(bool isHighPriority, CancellationToken cancellationToken);

        Task<List<Channel>> GetOpenAccessChannels(CancellationToken cancellationToken);

        Task<List<Channel>> GetOpenAccessChannels(bool isHighPriority, CancellationToken cancellationToken);

        /// <summary>
        /// The list form takes a maxResults argument; the single-channel overload below takes none.
        /// </summary>
        Task<ChannelFeedSearchResult> GetChannelFeedItems(List<Channel> channels, int maxResults, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetOpenAccessChannelFeedItems(List<Channel> channels, int maxResults, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetChannelFeedItems(Channel channel, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> SearchChannelFeedItems(List<Channel> channels, SearchCriteria searchCriteria, int maxResults, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> SearchOpenAccessChannelFeedItems(List<Channel> channels, SearchCriteria searchCriteria, int maxResults, CancellationToken cancellationToken);

        /// <summary>
        /// Content comes back either translated into ChannelFeedItemContent or as the raw JSON
        /// string, the form IContentJsonObjectDataStore keeps by id.
        /// </summary>
        Task<ChannelFeedItemContent> GetChannelFeedItemContent(Guid channelFeedItemId);

        Task<ChannelFeedItemContent> GetOpenAccessChannelFeedItemContent(Guid channelFeedItemId);

        Task<string> GetChannelFeedItemContentJson(Guid channelFeedItemId);

        Task<string> GetChannelFeedItemContentJson(Guid channelFeedItemId, bool isHighPriority);

        Task<string> GetOpenAccessChannelFeedItemContentJson(Guid channelFeedItemId);

        Task<string> GetOpenAccessChannelFeedItemContentJson(Guid channelFeedItemId, bool isHighPriority);

        /// <summary>
        /// A comment is published against an item and a targetComment, together with any media
        /// attachments picked for it.
        /// </summary>
        Task<Comment> PublishComment(ChannelFeedItem targetContent, Comment targetComment, string commentText, IList<IMediaAttachment> commentAttachments);

        /// <summary>
        /// Like, unlike, bookmark and bookmark removal each take the whole item and report a bool.
        /// </summary>
        Task<bool> Like(ChannelFeedItem item);

        Task<bool> Unlike(ChannelFeedItem item);

        Task<bool> SetBookmark(ChannelFeedItem item);

        Task<bool> RemoveBookmark(ChannelFeedItem item);

        Task<bool> UnpublishChannelFeedItem(ChannelFeedItem item);

        Task<bool> ReportInappropriateChannelFeedItem(ChannelFeedItem item, CancellationToken cancellation);

        Task<ChannelFeedSearchResult> GetChannelFeedItemById(Channel channel, Guid channelFeedItemId, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetChannelFeedItemById(Channel channel, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetOpenAccessChannelFeedItemById(Channel channel, Guid channelFeedItemId, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetOpenAccessChannelFeedItemById(Channel channel, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken);

        /// <summary>
        /// A share code resolves to a pair of Guids; which Guid is which is not fixed by this
        /// signature.
        /// </summary>
        Task<Tuple<Guid, Guid>> GetItemIdsByAppShareCode(string shareCode, CancellationToken cancellationToken);

        Task<Tuple<Guid, Guid>> GetItemIdsByAppShareCode(string shareCode, bool isHighPriority, CancellationToken cancellationToken);

        Task<Tuple<Guid, Guid>> GetOpenAccessItemIdsByAppShareCode(string shareCode, CancellationToken cancellationToken);

        Task<Tuple<Guid, Guid>> GetOpenAccessItemIdsByAppShareCode(string shareCode, bool isHighPriority, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetBookmarkedChannelFeedItems(List<Channel> channels, CancellationToken cancellationToken);

        /// <summary>
        /// Publishing takes the target channel, the content and whether to send a push notification
        /// with it, and returns a ChannelFeedItem.
        /// </summary>
        Task<ChannelFeedItem> PublishChannelFeedItem(Channel channel, ChannelFeedItemContent content, bool sendWithPN, CancellationToken cancellationToken);

        Task<ChannelFeedItemContent> UpdateChannelFeedItem(ChannelFeedItemContent content, CancellationToken cancellationToken);

        void SignOut();
    }
}
