/*
 * Keeps the local channel, feed item, comment and attachment models and their persistent stores in
 * step with what the channel feed service and the UniApp service return. Each refresh fetches a
 * result, choosing open-access or regular endpoints from
 * AppConfigManager.Current.IsOpenAccessMode. It then upserts the result through the base class's
 * UpsertChannelFeedSearchResult and removes or unflags the local items the result lacks. That
 * check is scoped to what was fetched: the newest FeedItemsRefreshLimit items, one channel, one
 * author, one item, or the bookmarks. Removals go through RemoveChannelFeedItems followed by
 * CommentCheckRemovedItems. The feed refreshes read the channel list that RefreshChannels keeps in
 * _channelModel, and RefreshFeedItems and RefreshItemsById share _refreshLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Annotations;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross;
using Channel = PrivoDex.Core.Models.ValueObjects.Channel;
using IAppConfigManager = PrivoDex.Core.ApiLib.Utilities.IAppConfigManager;

namespace PrivoDex.Core.Controllers
{
    [UsedImplicitly]
    public class ChannelFeedRefreshController : BaseChannelFeedController, IChannelFeedRefreshController
    {
        /// <summary>
        /// Resolved from the MvvmCross container when the type is first used, so ILogManager must
        /// already be registered by then.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        /// <summary>
        /// The models and stores are also handed to the base class; these fields keep direct
        /// references for the work done here.
        /// </summary>
        private readonly IChannelModel _channelModel;
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly ICommentsModel _commentsModel;
        private readonly ICommentMediaAttachmentsModel _commentMediaAttachmentsModel;
        
        private readonly IChannelFeedService _channelFeedService;
        private readonly IPersistentStore<Channel> _channelStore;
        private readonly IPersistentStore<ChannelFeedItem> _channelFeedItemStore;
        private readonly IPersistentStore<Comment> _commentStore;
        private readonly IPersistentStore<CommentMediaAttachment> _commentMediaAttachmentStore;

        /// <summary>
        /// The selected account is compared with the organisation account id from the static config
        /// to decide whether UniApp channels and items are fetched at all.
        /// </summary>
        private readonly IAccountsModel _accountsModel;
        private readonly IAppConfigManager _appConfigManager;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IUniAppService _uniAppService;
        // A refresh fetches, upserts and then removes what its result lacks: one at a time, so that
        // an older result does not remove what a newer refresh added meanwhile (a new comment).
        private readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Passes the feed, comment and attachment models and stores to the base, which supplies
        /// the upsert and removal helpers used below.
        /// </summary>
        public ChannelFeedRefreshController(IChannelModel channelModel, IChannelFeedModel channelFeedModel,
            ICommentsModel commentsModel, ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            IChannelFeedService channelFeedService, IPersistentStore<Channel> channelStore,
            IPersistentStore<ChannelFeedItem> channelFeedItemStore, IPersistentStore<Comment> commentStore,
            IPersistentStore<CommentMediaAttachment> commentMediaAttachmentStore, IAccountsModel accountsModel,
            IAppConfigManager appConfigManager, IPushNotificationService pushNotificationService,
            IUniAppService uniAppService) : base(channelFeedModel, commentsModel, commentMediaAttachmentsModel,
            channelFeedItemStore, commentStore, commentMediaAttachmentStore)
        {
            _channelStore = channelStore;
            _channelFeedItemStore = channelFeedItemStore;
            _commentStore = commentStore;
            _commentMediaAttachmentStore = commentMediaAttachmentStore;
            _accountsModel = accountsModel;
            _appConfigManager = appConfigManager;
            _pushNotificationService = pushNotificationService;
            _uniAppService = uniAppService;
            _channelModel = channelModel;
            _channelFeedModel = channelFeedModel;
            _commentsModel = commentsModel;
            _commentMediaAttachmentsModel = commentMediaAttachmentsModel;
            _channelFeedService = channelFeedService;
        }

        /// <summary>
        /// Used both as the page size asked of the service and as the number of newest local items
        /// FeedCheckRemoveItems checks. It is 0 until set, and with 0 that check takes no local
        /// items and so removes none.
        /// </summary>
        public int FeedItemsRefreshLimit { get; set; }
        
        /// <summary>
        /// Normal-priority form of the refresh below.
        /// </summary>
        public Task RefreshChannels(CancellationToken cancellationToken)
        {
            return RefreshChannels(false, cancellationToken);
        }

        /// <summary>
        /// A null fetch result leaves every model and store as it is, so a failed call never wipes
        /// local channels.
        /// </summary>
        public virtual async Task RefreshChannels(bool isHighPriority, CancellationToken cancellationToken)
        {
            var channels = await FetchChannelsFromService(isHighPriority, cancellationToken);

            if (channels == null)
            {
                return;
            }

            string notificationChannelId;
            // Reading the push channel id may throw; it then falls back to null, and the UniApp
            // call still runs.
            try
            {
                notificationChannelId = _pushNotificationService.ChannelId;
            }
            catch
            {
                notificationChannelId = null;
            }

            var uniappChannels = new List<Channel>();

            // UniApp channels are added only when the selected account is not the organisation
            // account; otherwise the list stays empty and AddRange adds nothing.
            if (_accountsModel.SelectedAccount.Id != _appConfigManager.StaticConfig.OrganisationAccountId)
            {
                uniappChannels = await _uniAppService.GetUniAppChannels(notificationChannelId, cancellationToken);
            }
            channels.AddRange(uniappChannels);

            if (channels == null)
            {
                return;
            }

            // Regular and UniApp channels are reconciled together, so a UniApp channel missing
            // from this list is removed like any other.
            await UpdateModelsAndStore(channels);
        }

        /// <summary>
        /// Picks the open-access or the regular channel endpoint; the result may be null, which
        /// RefreshChannels treats as "keep what we have".
        /// </summary>
        protected virtual async Task<List<Channel>> FetchChannelsFromService(bool isHighPriority, CancellationToken cancellationToken)
        {
            if (AppConfigManager.Current.IsOpenAccessMode)
            {
                return await _channelFeedService.GetOpenAccessChannels(isHighPriority, cancellationToken);
            }
            return await _channelFeedService.GetChannels(isHighPriority, cancellationToken);
        }
        
        
        /// <summary>
        /// In open-access mode a single channel is fetched through the search endpoint, with
        /// criteria limited to its id and -1 passed as the limit.
        /// </summary>
        protected virtual async Task<ChannelFeedSearchResult> FetchFeedItemsForChannelFromService(Channel channel, CancellationToken cancellationToken)
        {
            var channels = new List<Channel> { channel };
            if (AppConfigManager.Current.IsOpenAccessMode)
            {
                var criteria = new SearchCriteria {ChannelId = channel.Id};
                return await _channelFeedService.SearchOpenAccessChannelFeedItems(channels, criteria, -1, cancellationToken);
            }
            return await _channelFeedService.GetChannelFeedItems(channel, cancellationToken);
        }
        
        /// <summary>
        /// An empty but non-null list means no channel remains, so all four models and stores are
        /// reset and cleared, with each model reset before its store.
        /// </summary>
        protected virtual async Task UpdateModelsAndStore(IList<Channel> channels)
        {
            if (channels.Count == 0)
            {
                _channelModel.Reset();
                await _channelStore.Clear();
                _channelFeedModel.Reset();
                await _channelFeedItemStore.Clear();
                _commentsModel.Reset();
                await _commentStore.Clear();
                _commentMediaAttachmentsModel.Reset();
                await _commentMediaAttachmentStore.Clear();
                return;
            }

            // Upserting first means the model holds both old and new channels when removals are
            // worked out next.
            var upsertedChannels = _channelModel.UpsertChannels(channels);
            // For example, with A, B and C in the model and B, C and D fetched, the model holds A
            // to D after the upsert and only A is picked for removal.
            var removedChannels = _channelModel.Channels.Where(channel => channels.All(c => !c.Id.Equals(channel.Id))).ToList();


            // The model is changed before the store, and the store saves the upserted channels
            // before deleting the removed ones.
            _channelModel.RemoveChannels(removedChannels);

            await _channelStore.Save(upsertedChannels);

            await _channelStore.Remove(removedChannels);

            // Feed items, comments and attachments of each removed channel are dropped as well, so
            // no content is left without a channel.
            foreach (var channel in removedChannels)
            {
                RemoveChannelContent(channel);
            }
        }

        /// <summary>
        /// Holds _refreshLock for the whole fetch, upsert and removal. WaitAsync is called without
        /// the token, so a cancelled refresh still waits its turn.
        /// </summary>
        public virtual async Task RefreshFeedItems(CancellationToken cancellationToken)
        {
            await _refreshLock.WaitAsync();
            try
            {
                var searchResult = await FetchFeedItemsFromService(cancellationToken);
                // An empty result stands in when UniApp items are not fetched, so the AddRange
                // calls below need no null checks.
                var uniAppSearchResult = new ChannelFeedSearchResult();
                
                if(_accountsModel.SelectedAccount.Id != _appConfigManager.StaticConfig.OrganisationAccountId)
                {
                    // UniApp items are requested for every channel in the model, not only UniApp
                    // ones.
                    uniAppSearchResult = await _uniAppService.GetUniAppChannelFeedItems(_channelModel.Channels.ToList(), cancellationToken);
                }
                
                // A null main result ends the refresh before anything changes, and any UniApp
                // items fetched are dropped with it.
                if (searchResult == null)
                {
                    return;
                }

                searchResult.ChannelFeedItems.AddRange(uniAppSearchResult.ChannelFeedItems);
                searchResult.Comments.AddRange(uniAppSearchResult.Comments);
                searchResult.CommentAttachments.AddRange(uniAppSearchResult.CommentAttachments);

                // The upsert comes before the removal check, so the removal compares against a
                // model that already holds the new items.
                await UpsertChannelFeedSearchResult(searchResult);

                FeedCheckRemoveItems(searchResult);
            }
            catch
            {
                // Any failure, cancellation included, is logged and swallowed; the finally block
                // still releases the lock, so later refreshes are not blocked.
                Logger.Error("There was an error performing the limited refresh");
            }
            finally
            {
                _refreshLock.Release();
            }
        }

        /// <summary>
        /// Fetches up to FeedItemsRefreshLimit items across every channel the model currently
        /// holds; the result may be null.
        /// </summary>
        public virtual async Task<ChannelFeedSearchResult> FetchFeedItemsFromService(CancellationToken cancellationToken)
        {
            var channels = _channelModel.Channels.ToList();
            if (AppConfigManager.Current.IsOpenAccessMode)
            {
                return await _channelFeedService.GetOpenAccessChannelFeedItems(channels, FeedItemsRefreshLimit, cancellationToken);
            }
            return await _channelFeedService.GetChannelFeedItems(channels, FeedItemsRefreshLimit, cancellationToken);
        }
        
        /// <summary>
        /// Does not take _refreshLock. For a UniApp channel, items for all model channels come from
        /// the UniApp service, but ChannelCheckRemoveItems only removes items of this channel.
        /// </summary>
        public virtual async Task RefreshFeedItemsForChannel(Channel channel, CancellationToken cancellationToken)
        {
            try
            {
                ChannelFeedSearchResult searchResult;
                if (channel.IsUniAppChannel)
                {
                    searchResult = await _uniAppService.GetUniAppChannelFeedItems(_channelModel.Channels.ToList(), cancellationToken);
                }
                else
                {
                    searchResult = await FetchFeedItemsForChannelFromService(channel, cancellationToken);
                }
                
                if (searchResult == null)
                {
                    return;
                }

                await UpsertChannelFeedSearchResult(searchResult);

                ChannelCheckRemoveItems(channel, searchResult);
            }
            catch
            {
                Logger.Error("There was an error performing the channel refresh");
            }
        }

        /// <summary>
        /// Searches every known channel for items by this author, up to FeedItemsRefreshLimit.
        /// Removal is limited to that author's local items, so other items are untouched.
        /// </summary>
        public async Task RefreshFeedItemsForUser(Guid userId, CancellationToken cancellationToken)
        {
            try
            {
                var channels = _channelModel.Channels.ToList();
                var criteria = new SearchCriteria
                {
                    AuthorUserId = userId
                };
                
                ChannelFeedSearchResult searchResult;
                if (AppConfigManager.Current.IsOpenAccessMode)
                {
                    searchResult = await _channelFeedService.SearchOpenAccessChannelFeedItems(channels, criteria, FeedItemsRefreshLimit, cancellationToken);
                }
                else
                {
                    searchResult = await _channelFeedService.SearchChannelFeedItems(channels, criteria, FeedItemsRefreshLimit, cancellationToken);
                }

                if (searchResult == null)
                {
                    return;
                }

                await UpsertChannelFeedSearchResult(searchResult);

                // Remove any feed items that were not in the search results
                UserCheckRemoveItems(searchResult, userId);
            }
            catch
            {
                Logger.Error("There was an error performing user's feed refresh");
            }
        }
        
        /// <summary>
        /// Normal-priority form of the refresh below.
        /// </summary>
        public Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, CancellationToken cancellationToken)
        {
            return RefreshItemsById(channelId, channelFeedItemId, false,  cancellationToken);
        }
        
        /// <summary>
        /// Runs under _refreshLock. The channel must already be in the model, and an unknown
        /// channel id ends the call without fetching.
        /// </summary>
        public async Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken)
        {
            await _refreshLock.WaitAsync();
            try
            {
                var channel = _channelModel.Channels
                    .FirstOrDefault(c => c.Id == channelId);

                if (channel == null)
                {
                    return;
                }
                
                var searchResult = AppConfigManager.Current.IsOpenAccessMode ?
                    await _channelFeedService.GetOpenAccessChannelFeedItemById(channel, channelFeedItemId, isHighPriority, cancellationToken) :
                    await _channelFeedService.GetChannelFeedItemById(channel, channelFeedItemId, isHighPriority, cancellationToken);

                if (searchResult == null)
                {
                    return;
                }

                // A non-null result with no feed items is taken as the item having been deleted on
                // the server.
                if (!searchResult.ChannelFeedItems.Any())
                {
                    // This was not an error, but a deletion
                    var item = _channelFeedModel.FindChannelFeedItem(feedItem => feedItem.Id.Equals(channelFeedItemId) && feedItem.ChannelId.Equals(channelId));
                        
                    if (item == null)
                    {
                        // We don't know about this item, so we don't have to do anything!
                        return;
                    }

                    var removedChannelFeedItems = new List<ChannelFeedItem> { item };
                    RemoveChannelFeedItems(removedChannelFeedItems);

                    // Check if any orphaned comments or comment media content needs to be removed also
                    CommentCheckRemovedItems(searchResult, removedChannelFeedItems);
                    return;
                }

                await UpsertChannelFeedSearchResult(searchResult);

                // Passes no removed feed items, leaving the base check to work from the fetched
                // result alone.
                CommentCheckRemovedItems(searchResult, new List<ChannelFeedItem>());
            }
            catch (Core.ApiLib.Exceptions.HttpUnauthorizedRequestException ex)
            {
                // We should catch and rethrow because we still want to know if the user no longer has access.
                // This is to mitigate a risk we encountered in LORDALIX-5230 and LORDALIX-4665.
                throw ex;
            }
            catch
            {
                // We will just swallow the exception because refresh failing is an edge case. 
                Logger.Debug("Error occurred while performing refresh items by Id.");
            }
            finally
            {
                _refreshLock.Release();
            }
        }
        
        /// <summary>
        /// Uses the same bookmarks endpoint in open-access mode, and items missing from the result
        /// are only unflagged, not deleted.
        /// </summary>
        public async Task RefreshBookmarkedFeedItems(CancellationToken cancellationToken)
        {
            try
            {
                var channels = _channelModel.Channels.ToList();
                var searchResult = await _channelFeedService.GetBookmarkedChannelFeedItems(channels, cancellationToken);

                if (searchResult == null)
                {
                    return;
                }

                await UpsertChannelFeedSearchResult(searchResult);

                // Unflag any bookmarked feed items that were not in the search results
                BookmarkCheckUnflagItems(searchResult);
            }
            catch
            {
                Logger.Error("There was an error performing bookmarked item list refresh");
            }
        }

        /// <summary>
        /// Removes every local feed item of the channel. CommentCheckRemovedItems runs even when
        /// none were found, with an empty result, so comments and attachments are still checked.
        /// </summary>
        protected virtual void RemoveChannelContent(Channel channel)
        {
            var modelToBeRemoved = _channelFeedModel.FindChannelFeedItems(item => item.ChannelId == channel.Id).ToList();
              
            if(modelToBeRemoved.Any())
            {
                RemoveChannelFeedItems(modelToBeRemoved);
            }
            
            CommentCheckRemovedItems(new ChannelFeedSearchResult(), modelToBeRemoved);
        }
        
        /// <summary>
        /// Local items by this author are matched against the result with ChannelFeedItemComparer;
        /// those not found are removed together with their comments and attachments.
        /// </summary>
        private void UserCheckRemoveItems(ChannelFeedSearchResult searchResult, Guid userId)
        {
            if(_channelFeedModel.FeedItems?.Any() == true)
            {
                var removedChannelFeedItems = _channelFeedModel.FindChannelFeedItems(item => 
                    Equals(item.AuthorUserId, userId)).ToList().Where(item => 
                    !searchResult.ChannelFeedItems.Contains(item, new ChannelFeedItemComparer())).ToList();
                
                if(removedChannelFeedItems.Any())
                {
                    RemoveChannelFeedItems(removedChannelFeedItems);
                }
                
                CommentCheckRemovedItems(searchResult, removedChannelFeedItems);
            }
        }

        /// <summary>
        /// The local items are sorted with FeedItemComparer in reverse and the first
        /// FeedItemsRefreshLimit of them are checked. For example, with a limit of 20 and 50 local
        /// items, only those 20 can be removed, because the fetch asked for at most that many and
        /// older items stay.
        /// </summary>
        protected virtual void FeedCheckRemoveItems(ChannelFeedSearchResult searchResult)
        {
            if(_channelFeedModel.FeedItems?.Any() == true)
            {
                var comparer = new FeedItemComparer();
                var orderedResult = _channelFeedModel.FeedItems.ToList();
                orderedResult.Sort((x, y) => comparer.Compare(y, x));

                var removedChannelFeedItems = orderedResult
                    .Take(FeedItemsRefreshLimit).Where(item => ! searchResult.ChannelFeedItems.Contains(item, 
                        new ChannelFeedItemComparer())).ToList();

                if(removedChannelFeedItems.Any())
                {
                    RemoveChannelFeedItems(removedChannelFeedItems);
                }
                
                CommentCheckRemovedItems(searchResult, removedChannelFeedItems);
            }
        }

        /// <summary>
        /// Removal is limited to items of the given channel and matched by Id, even when the result
        /// holds items of other channels.
        /// </summary>
        protected virtual void ChannelCheckRemoveItems(Channel channel, ChannelFeedSearchResult searchResult)
        {
            // Need to check against channel's current feed items and the channel Id for the selected account because there 
            // will either be all the feed items for uniApps and when the user navigates to the org tab, we need to make sure that
            // those feed items are also checked.

            if (_channelFeedModel.FeedItems?.Any() == true)
            {
                var removedChannelFeedItems = _channelFeedModel.FindChannelFeedItems(item => item.ChannelId == channel.Id)
                    .Where(item => searchResult.ChannelFeedItems.All(i => i.Id != item.Id)).ToList();

                if (removedChannelFeedItems.Any())
                {
                    RemoveChannelFeedItems(removedChannelFeedItems);
                }

                CommentCheckRemovedItems(searchResult, removedChannelFeedItems);
            }
            
            // When the model has a list and none of its items belong to this channel, the passed
            // channel is marked as having no published content. A null list leaves the flag
            // unchanged.
            if (_channelFeedModel.FeedItems?.Where(i => i.ChannelId == channel.Id).Any() == false)
            {
                channel.HasPublishedContent = false;
            }
        }

        /// <summary>
        /// A bookmarked local item absent from the bookmark result keeps its place in the feed;
        /// only its flag is cleared.
        /// </summary>
        private void BookmarkCheckUnflagItems(ChannelFeedSearchResult searchResult)
        {
            if(_channelFeedModel.FeedItems?.Any() == true)
            {
                var removedChannelFeedItems = _channelFeedModel.FindChannelFeedItems(item => item.IsBookmarked)
                    .Where(item => searchResult.ChannelFeedItems.All(i => i.Id != item.Id)).ToList();
                
                if (!removedChannelFeedItems.Any())
                {
                    return;
                }

                foreach (var channelFeedItem in removedChannelFeedItems)
                {
                    // Each unflagged item is written to the store on its own, since the model item
                    // itself is changed in place.
                    channelFeedItem.IsBookmarked = false;
                    _channelFeedItemStore.Save(channelFeedItem);
                }
            }
        }
    }
}
