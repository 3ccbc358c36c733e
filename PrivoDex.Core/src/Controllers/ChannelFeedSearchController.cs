/*
 * Runs a feed search across all known channels and publishes the matches to the search model as
 * the feed model's own item instances. Search snapshots the channel list, calls the open-access or
 * regular search endpoint depending on app config, and saves the results through the base class.
 * It then maps each result id to the matching item in the feed model. Every exception is logged
 * and swallowed, so callers never see a failure.
 */
using PrivoDex.Core.ApiLib.Exceptions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Controllers
{
    internal class ChannelFeedSearchController : BaseChannelFeedController, IChannelFeedSearchController
    {
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog("/Library/TeamCity2/buildAgent/work/a8b8a4f0e781b25f/Core/Controllers/ChannelFeedSearchController.cs");

        private readonly IChannelFeedService _channelFeedService;
        private readonly IChannelModel _channelModel;
        private readonly ISearchModel _searchModel;
        private readonly IChannelFeedModel _channelFeedModel;

        public ChannelFeedSearchController(
            ISearchModel searchModel,
            IChannelModel channelModel,
            IChannelFeedModel channelFeedModel,
            ICommentsModel commentsModel,
            ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            IChannelFeedService channelFeedService,
            PersistentStore.IPersistentStore<ChannelFeedItem> channelFeedItemStore,
            PersistentStore.IPersistentStore<Comment> commentStore,
            PersistentStore.IPersistentStore<CommentMediaAttachment> commentMediaAttachmentStore
        ) : base(
            channelFeedModel,
            commentsModel,
            commentMediaAttachmentsModel,
            channelFeedItemStore,
            commentStore,
            commentMediaAttachmentStore)
        {
            _searchModel = searchModel;
            _channelFeedService = channelFeedService;
            _channelModel = channelModel;
            _channelFeedModel = channelFeedModel;
        }

        /// <summary>
        /// Passed unchanged to both search endpoints as the result limit; it is only read at call
        /// time, so set it before calling Search.
        /// </summary>
        public int SearchResultsLimit { get; set; }

        public async Task Search(SearchCriteria searchCriteria, CancellationToken cancellationToken)
        {
            try
            {
                // Snapshot the channels so later changes to the model cannot affect this search;
                // with no channels the search model is left untouched.
                var channelList = _channelModel.Channels.ToList();
                if (!channelList.Any()) return;
                var searchResults = AppConfigManager.Current.IsOpenAccessMode
                    ? await _channelFeedService.SearchOpenAccessChannelFeedItems(channelList, searchCriteria, SearchResultsLimit, cancellationToken)
                    : await _channelFeedService.SearchChannelFeedItems(channelList, searchCriteria, SearchResultsLimit, cancellationToken);
                // A null response leaves previous results in place, while an empty item list
                // clears them.
                if (searchResults == null) return;
                if (!searchResults.ChannelFeedItems.Any())
                {
                    _searchModel.ResetSearchResults();
                    return;
                }

                // Results are persisted first so that the feed model holds the searched items
                // before they are looked up below.
                await UpsertChannelFeedSearchResult(searchResults);
                CommentCheckRemovedItems(searchResults, new List<ChannelFeedItem>());
                // Published results are the feed model's own instances, not the service objects; a
                // result with no match in the feed model is dropped.
                var currentChannelFeedItems = _channelFeedModel.FeedItems.ToList();
                var currentSearchResults = new List<ChannelFeedItem>();
                foreach (var searchResult in searchResults.ChannelFeedItems)
                {
                    // SingleOrDefault throws if two feed items share an id; that exception lands
                    // in the catch below.
                    var currentChannelFeedItem = currentChannelFeedItems.SingleOrDefault(i => i.Id.Equals(searchResult.Id));
                    if (currentChannelFeedItem != null) currentSearchResults.Add(currentChannelFeedItem);
                }
                _searchModel.SetSearchResults(currentSearchResults);
            }
            catch
            {
                // Cancellation and any other exception end up here; only a fixed message is
                // logged, without exception details.
                Logger.Error("There was an error performing the limited refresh");
            }
        }
    }
}
