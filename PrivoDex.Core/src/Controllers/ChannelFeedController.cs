/*
 * Coordinates the channel feed: it restores channels, feed items, comments and attachments from
 * persistent stores into the in-memory models, runs refreshes through the refresh and search
 * controllers, and handles feed actions that arrive as broker messages. Each handler calls the
 * feed service, then refreshes the affected item or channel so the models match the server. Errors
 * are usually turned into a FeedErrorMessage or a false/null reply rather than thrown. After every
 * Refresh it may show the newest unviewed forced popup item, one popup at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Exceptions;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;

namespace PrivoDex.Core.Controllers
{
    internal class ChannelFeedController : AbstractAppControllerMonitor, IChannelFeedController
    {
        /// <summary>
        /// Resolved once from the IoC container when the type is first used, so the log manager
        /// must be registered before then.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
        private readonly ITrackEventManager _trackEventManager;
        private readonly IMessageBroker _messageBroker;
        private readonly IChannelFeedService _channelFeedService;
        private readonly IChannelFeedItemDownloadController _channelFeedItemDownloadController;
        private readonly IChannelModel _channelModel;
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly ICommentsModel _commentsModel;
        private readonly ICommentMediaAttachmentsModel _commentMediaAttachmentsModel;
        private readonly IPersistentStore<Channel> _channelStore;
        private readonly IPersistentStore<ChannelFeedItem> _channelFeedItemStore;
        private readonly IPersistentStore<Comment> _commentStore;
        private readonly IPersistentStore<CommentMediaAttachment> _commentMediaAttachmentStore;
        private readonly IChannelFeedRefreshController _channelFeedRefreshController;
        private readonly IChannelFeedSearchController _channelFeedSearchController;
        private readonly IAppContentScopeConstraint _appContentScopeConstraint;
        /// <summary>
        /// Volatile so a second Refresh call on another thread sees that a refresh is already
        /// running and returns at once.
        /// </summary>
        private volatile bool _isRefreshing;
        /// <summary>
        /// Initial count of one lets only one forced popup run at a time; PresentForcedPopup takes
        /// it before any checks and releases it in its finally block.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1);

        public ChannelFeedController(ITrackEventManager trackEventManager,
            IMessageBroker messageBroker,
            IChannelFeedService channelFeedService,
            IChannelModel channelModel,
            IChannelFeedModel channelFeedModel,
            ICommentsModel commentsModel,
            ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
            IChannelFeedItemDownloadController channelFeedItemDownloadController,
            IPersistentStore<ChannelFeedItem> channelFeedItemStore,
            IPersistentStore<Channel> channelStore,
            IPersistentStore<Comment> commentStore,
            IPersistentStore<CommentMediaAttachment> commentMediaAttachmentStore,
            IChannelFeedRefreshController channelFeedRefreshController,
            IChannelFeedSearchController channelFeedSearchController,
            IAppContentScopeConstraint appContentScopeConstraint,
            IAppController appController)
            : base(appController)
        {
            _trackEventManager = trackEventManager;
            _messageBroker = messageBroker;
            _channelFeedService = channelFeedService;
            _channelFeedItemDownloadController = channelFeedItemDownloadController;
            _channelStore = channelStore;
            _channelFeedItemStore = channelFeedItemStore;
            _commentStore = commentStore;
            _commentMediaAttachmentStore = commentMediaAttachmentStore;
            _channelFeedRefreshController = channelFeedRefreshController;
            _channelModel = channelModel;
            _channelFeedModel = channelFeedModel;
            _commentsModel = commentsModel;
            _commentMediaAttachmentsModel = commentMediaAttachmentsModel;
            _channelFeedSearchController = channelFeedSearchController;
            _appContentScopeConstraint = appContentScopeConstraint;

            // Wiring happens in the constructor, so the controller answers messages as soon as it
            // is built. The content-load message is a plain subscription with no reply; every
            // other message gets a responder whose result (bool, or Comment for publishing) goes
            // back to the sender.
            _messageBroker.Subscribe<LoadChannelFeedItemContentMessage>(LoadChannelFeedItemContentMessageHandler);
            _messageBroker.RegisterResponder<RefreshChannelContentMessage, bool>(RefreshChannelContentMessageHandler);
            _messageBroker.RegisterResponder<RefreshChannelListMessage, bool>(RefreshChannelListMessageHandler);
            _messageBroker.RegisterResponder<ReportInappropriateChannelFeedItemMessage, bool>(ReportInappropriateChannelFeedItemMessageHandler);
            _messageBroker.RegisterResponder<UnpublishChannelFeedItemMessage, bool>(UnpublishChannelFeedItemMessageHandler);
            _messageBroker.RegisterResponder<SearchChannelFeedItemsMessage, bool>(SearchChannelFeedItemsMessageHandler);
            _messageBroker.RegisterResponder<RefreshUserFeedMessage, bool>(RefreshUserFeedMessageHandler);
            _messageBroker.RegisterResponder<PostToFeedMessage, bool>(PostToFeedMessageHandler);
            _messageBroker.RegisterResponder<PublishCommentMessage, Comment>(PublishCommentMessageHandler);
            _messageBroker.RegisterResponder<RefreshBookmarkListMessage, bool>(RefreshBookmarkListMessageHandler);
            _messageBroker.RegisterResponder<LikeMessage, bool>(LikeMessageHandler);
            _messageBroker.RegisterResponder<UnlikeMessage, bool>(UnlikeMessageHandler);
            _messageBroker.RegisterResponder<BookmarkMessage, bool>(BookmarkMessageHandler);
            _messageBroker.RegisterResponder<UpdateChannelFeedItemContentMessage, bool>(UpdateChannelFeedItemContentMessageHandler);
        }

        /// <summary>
        /// Holds no value of its own: reads and writes go straight to the refresh controller.
        /// </summary>
        public int FeedItemsRefreshLimit
        {
            get
            {
                return _channelFeedRefreshController.FeedItemsRefreshLimit;
            }
            set
            {
                _channelFeedRefreshController.FeedItemsRefreshLimit = value;
            }
        }

        /// <summary>
        /// Pass-through to the search controller, like FeedItemsRefreshLimit.
        /// </summary>
        public int SearchResultsLimit
        {
            get
            {
                return _channelFeedSearchController.SearchResultsLimit;
            }
            set
            {
                _channelFeedSearchController.SearchResultsLimit = value;
            }
        }

        public async Task Refresh(CancellationToken cancellationToken)
        {
            // A call made while another refresh is running, or with a token already cancelled,
            // returns without doing anything; it does not wait for the running refresh.
            if (_isRefreshing || cancellationToken.IsCancellationRequested)
            {
                return;
            }

            _isRefreshing = true;
            try
            {
                // Channels are refreshed before feed items, so items refreshed next can be matched
                // to up-to-date channels.
                await _channelFeedRefreshController.RefreshChannels(cancellationToken);
                await _channelFeedRefreshController.RefreshFeedItems(cancellationToken);
            }
            catch (Exception exception)
            {
                // Subscribers see the error message first; the exception is then rethrown so the
                // caller also gets it.
                _messageBroker.Publish(new FeedErrorMessage(exception.Message));
                throw;
            }
            finally
            {
                // Runs on success and on failure: the flag is cleared so later calls can refresh
                // again, and the forced popup check runs either way. The task from
                // PresentForcedPopup is not awaited here, so Refresh completes without waiting for
                // any popup.
                _isRefreshing = false;
                PresentForcedPopup();
            }
        }

        /// <summary>
        /// Loads the four stores in a fixed order: channels, feed items, comments, then
        /// attachments. Each set first has any empty AccountId filled in and is then pushed into
        /// its model. The return value is whatever the feed model's upsert hands back for the
        /// restored items.
        /// </summary>
        public async Task<IEnumerable<ChannelFeedItem>> RestoreFromPersistentStore()
        {
            var channels = await _channelStore.RestoreAll();
            ApplyPreUniAppChannelAccountIdFix(channels);
            _channelModel.UpsertChannels(channels);

            var channelFeedItems = await _channelFeedItemStore.RestoreAll();
            ApplyPreUniAppChannelFeedItemAccountIdFix(channelFeedItems);
            var restoredChannelFeedItems = _channelFeedModel.UpsertChannelFeedItems(channelFeedItems);

            var comments = await _commentStore.RestoreAll();
            ApplyPreUniAppCommentAccountIdFix(comments);
            _commentsModel.UpsertComments(comments);

            var commentMediaAttachments = await _commentMediaAttachmentStore.RestoreAll();
            ApplyPreUniAppCommentAttachmentAccountIdFix(commentMediaAttachments);
            _commentMediaAttachmentsModel.AddAttachments(commentMediaAttachments);

            return restoredChannelFeedItems;
        }

        public Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, CancellationToken cancellationToken)
        {
            // Overload that uses normal priority.
            return RefreshItemsById(channelId, channelFeedItemId, false, cancellationToken);
        }

        public async Task RefreshItemsById(Guid channelId, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken)
        {
            Logger.Debug("Refresh items by Id. ChannelId: '{0}', ChannelFeedItemId: '{1}'", channelId, channelFeedItemId);
            // The channel refresh is given CancellationToken.None, so cancelling the caller's
            // token can stop only the item refresh, not the channel list refresh.
            await _channelFeedRefreshController.RefreshChannels(isHighPriority, CancellationToken.None);
            await _channelFeedRefreshController.RefreshItemsById(channelId, channelFeedItemId, isHighPriority, cancellationToken);
        }

        public async Task FetchItemById(Guid channelId, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken)
        {
            Logger.Debug("Fetch item by Id. ChannelId: '{0}', ChannelFeedItemId: '{1}'", channelId, channelFeedItemId);
            // Unlike RefreshItemsById, the channel list is not refreshed first.
            await _channelFeedRefreshController.RefreshItemsById(channelId, channelFeedItemId, isHighPriority, cancellationToken);
        }

        private async Task<bool> RefreshChannelContentMessageHandler(RefreshChannelContentMessage message)
        {
            // Replies true once the channel refresh finishes; an exception from the refresh is not
            // caught here.
            await _channelFeedRefreshController.RefreshFeedItemsForChannel(message.Channel, CancellationToken.None);
            return true;
        }

        private async Task<bool> RefreshChannelListMessageHandler(RefreshChannelListMessage message)
        {
            await _channelFeedRefreshController.RefreshChannels(CancellationToken.None);
            return true;
        }

        /// <summary>
        /// The channel list is refreshed before the user's items; any failure is published as a
        /// FeedErrorMessage and answered with false instead of being thrown.
        /// </summary>
        private async Task<bool> RefreshUserFeedMessageHandler(RefreshUserFeedMessage message)
        {
            try
            {
                await _channelFeedRefreshController.RefreshChannels(CancellationToken.None);
                await _channelFeedRefreshController.RefreshFeedItemsForUser(message.UserId, CancellationToken.None);
                return true;
            }
            catch (Exception exception)
            {
                _messageBroker.Publish(new FeedErrorMessage(exception.Message));
                return false;
            }
        }

        /// <summary>
        /// Declared async void because it is a plain subscription, so no caller can observe its
        /// exceptions; the catch block below is the only place they are handled.
        /// </summary>
        private async void LoadChannelFeedItemContentMessageHandler(LoadChannelFeedItemContentMessage message)
        {
            // Skips items the feed model does not hold, recording a debug event instead.
            if (_channelFeedModel.FeedItems.All(i => i.Id != message.Item.Id))
            {
                _trackEventManager.TrackDebugEvent("LoadChannelFeedItemContentMessageHandler - ChannelFeedItem does not exist in the feed");
                return;
            }

            try
            {
                // The item is refreshed at high priority before its content is read, so the
                // content and its flags come from the latest state.
                await _channelFeedRefreshController.RefreshItemsById(message.Item.ChannelId, message.Item.Id, true, CancellationToken.None);
                var content = await GetChannelFeedItemContent(message.Item);
                if (content != null)
                {
                    // Marking as viewed happens only when content was found; on the error-content
                    // path the item stays unviewed.
                    await MarkChannelFeedItemAsViewed(message.Item);
                    // True only when Blocks exists and has no block whose exact type is
                    // ChannelFeedItemTitleBlock. Example: blocks [text, image] gives Any = false,
                    // so the comparison is true and a title block is added; if Blocks is null the
                    // left side is null and null == false is false, so nothing is inserted.
                    bool needsTitleBlock = content?.Blocks?.Any(b => b.GetType() == typeof(ChannelFeedItemTitleBlock)) == false;
                    if (needsTitleBlock)
                    {
                        // The added title block has empty text and author details copied from the
                        // item, and goes at index 0 so it is shown first.
                        var block = new ChannelFeedItemTitleBlock(Guid.NewGuid(), 0)
                        {
                            Text = "",
                            AuthorUserId = message.Item.AuthorUserId,
                            AuthorName = message.Item.AuthorName,
                            AuthorAvatarUrl = message.Item.AuthorAvatarUrl
                        };
                        content.Blocks.Insert(0, block);
                    }
                }
                // A missing content result is replaced with the default error content for this
                // item id, so Content is set on every path that reaches this line.
                message.Item.Content = content ?? ChannelFeedItemContent.CreateDefaultErrorContent(message.Item.Id);
                
            }
            catch (Exception ex)
            {
                // Exact type comparison: only RequestTimeoutException and ArgumentNullException
                // themselves are shown to the user, not types derived from them. Every exception
                // is still recorded as a handled exception.
                if (ex.GetType() == typeof(RequestTimeoutException) || ex.GetType() == typeof(ArgumentNullException))
                {
                    _messageBroker.Publish(new FeedErrorMessage(ex.Message));
                }
                _trackEventManager.TrackHandledExceptionEvent(ex);
            }
        }

        private async Task<bool> UnpublishChannelFeedItemMessageHandler(UnpublishChannelFeedItemMessage message)
        {
            // A false result from the service ends the handler with false and no refresh.
            bool success = await _channelFeedService.UnpublishChannelFeedItem(message.Item);

            if (!success)
            {
                return false;
            }

            // Ids are compared through their string forms. When the channel is not in the model
            // the item list is not refreshed, but the reply is still true.
            var channel = _channelModel.Channels.FirstOrDefault(c => c.Id.ToString() == message.Item.ChannelId.ToString());
            if (channel != null)
            {
                await _channelFeedRefreshController.RefreshFeedItemsForChannel(channel, CancellationToken.None);
            }

            return true;
        }

        private Task<bool> ReportInappropriateChannelFeedItemMessageHandler(ReportInappropriateChannelFeedItemMessage message)
        {
            // Passes the service result straight back to the sender; any exception reaches the
            // sender.
            return _channelFeedService.ReportInappropriateChannelFeedItem(message.Item, CancellationToken.None);
        }

        private async Task<bool> SearchChannelFeedItemsMessageHandler(SearchChannelFeedItemsMessage message)
        {
            try
            {
                // Same pattern as the user feed refresh: channels first, then the search, and
                // failures become a FeedErrorMessage plus false.
                await _channelFeedRefreshController.RefreshChannels(CancellationToken.None);
                await _channelFeedSearchController.Search(message.SearchCriteria, CancellationToken.None);
                return true;
            }
            catch (Exception exception)
            {
                _messageBroker.Publish(new FeedErrorMessage(exception.Message));
                return false;
            }
        }

        private async Task<bool> PostToFeedMessageHandler(PostToFeedMessage message)
        {
            // Recorded before the try block, so it is sent even when publishing fails.
            _trackEventManager.TrackContentEvent("Posted to Feed");
            try
            {
                var content = new ChannelFeedItemContent(Guid.NewGuid());
                // Blocks are sorted by OrderIndex and renumbered from zero with no gaps. Example:
                // indexes 5, 2, 9 become 2→0, 5→1, 9→2. The renumbering changes the block objects
                // from the message itself.
                List<ChannelFeedItemContentBlock> contentBlocks = message.PostDataModel.ContentBlocks.OrderBy(
                    contentBlock => contentBlock.OrderIndex).ToList();

                for (int i = 0; i < contentBlocks.Count; i++)
                {
                    ChannelFeedItemContentBlock block = contentBlocks[i];
                    block.OrderIndex = i;
                    content.Blocks.Add(block);

                    if (block is ChannelFeedItemTextBlock textBlock)
                    {
                        // Text blocks have their line breaks converted to HTML breaks before
                        // upload.
                        textBlock.Text = ReplaceLineBreaks(textBlock.Text);
                    }
                }

                var uploadChannelFeedItem = await _channelFeedService.PublishChannelFeedItem(message.PublishChannel, content, message.SendWithPN, CancellationToken.None);

                // A null result from the service means the post was not published, and the reply
                // is false.
                if (uploadChannelFeedItem == null)
                {
                    return false;
                }

                // The portrait flag is set on the returned item before it enters the model and the
                // store.
                await UpdateChannelFeedItemIsPortraitHelper.UpdateChannelFeedItemIsPortrait(uploadChannelFeedItem);

                var channelFeedItem = uploadChannelFeedItem;

                // The item is saved to the store only when the model upsert returns true.
                if (_channelFeedModel.UpsertChannelFeedItem(channelFeedItem))
                {
                    await _channelFeedItemStore.Save(channelFeedItem);
                }
                
                // Set only after a publish succeeds. Any exception in this handler, including from
                // the save, is answered with false and not reported.
                message.PublishChannel.HasPublishedContent = true;

                return true;
            }
            catch
            {
                return false;
            }
        }

        private async Task<Comment> PublishCommentMessageHandler(PublishCommentMessage request)
        {
            try
            {
                // Only attachments whose upload has completed are sent with the comment; others
                // are dropped without error.
                var attachments = request.CommentAttachments.Where(
                    a => a.UploadState == MediaAttachmentUploadState.Complete).ToList();
                Comment uploadComment = await _channelFeedService.PublishComment(request.TargetContent, request.TargetComment, request.CommentText, attachments);

                if (uploadComment == null)
                {
                    return null;
                }

                // After publishing, the target item is refreshed so the comments model picks up
                // the new comment, which is then read back by its id; the value returned is the
                // model's copy, not the service result.
                await _channelFeedRefreshController.RefreshItemsById(request.TargetContent.ChannelId, request.TargetContent.Id, CancellationToken.None);
                request.TargetContent.HasNewComment = false;
                return _commentsModel.GetComment(uploadComment.Id);
            }
            catch (Exception)
            {
                // Any failure, including a failed refresh, is shown with the localized
                // publish-comment error message and answered with null.
                _messageBroker.Publish(new FeedErrorMessage(LocalizationResources.PublishCommentErrorMessage));
                return null;
            }
        }

        private async Task<bool> LikeMessageHandler(LikeMessage message)
        {
            try
            {
                // The reply is true whenever the service call and refresh complete without
                // throwing, even if the service reports failure; the item is refreshed only on
                // success. Unlike and bookmark follow the same pattern.
                var success = await _channelFeedService.Like(message.Item);

                if (success)
                {
                    await _channelFeedRefreshController.RefreshItemsById(
                        message.Item.ChannelId, message.Item.Id, CancellationToken.None);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private async Task<bool> UnlikeMessageHandler(UnlikeMessage message)
        {
            try
            {
                var success = await _channelFeedService.Unlike(message.Item);

                if (success)
                {
                    await _channelFeedRefreshController.RefreshItemsById(
                        message.Item.ChannelId, message.Item.Id, CancellationToken.None);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private async Task<bool> BookmarkMessageHandler(BookmarkMessage message)
        {
            try
            {
                Task<bool> task;
                // Any Action other than Add is treated as removal.
                if (message.Action == BookmarkAction.Add)
                {
                    task = _channelFeedService.SetBookmark(message.Item);
                }
                else
                {
                    task = _channelFeedService.RemoveBookmark(message.Item);
                }

                var success = await task;

                if (success)
                {
                    await _channelFeedRefreshController.RefreshItemsById(message.Item.ChannelId, message.Item.Id, CancellationToken.None);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        private async Task<bool> RefreshBookmarkListMessageHandler(RefreshBookmarkListMessage message)
        {
            try
            {
                // Channels are refreshed before the bookmarked items; failures become a
                // FeedErrorMessage and false.
                await _channelFeedRefreshController.RefreshChannels(CancellationToken.None);
                await _channelFeedRefreshController.RefreshBookmarkedFeedItems(CancellationToken.None);
                return true;
            }
            catch (Exception exception)
            {
                _messageBroker.Publish(new FeedErrorMessage(exception.Message));
                return false;
            }
        }

        private async Task<bool> UpdateChannelFeedItemContentMessageHandler(UpdateChannelFeedItemContentMessage message)
        {
            try
            {
                // The new content takes the target's id, and its blocks are sorted, renumbered
                // from zero and line-break converted exactly as when posting.
                var content = new ChannelFeedItemContent(message.Target.Id);
                var contentBlocks = message.Content.ContentBlocks.OrderBy(contentBlock => contentBlock.OrderIndex).ToList();

                for (int i = 0; i < contentBlocks.Count; i++)
                {
                    ChannelFeedItemContentBlock block = contentBlocks[i];
                    block.OrderIndex = i;
                    content.Blocks.Add(block);

                    if (block is ChannelFeedItemTextBlock textBlock)
                    {
                        textBlock.Text = ReplaceLineBreaks(textBlock.Text);
                    }
                }

                // The update is sent to the service before the item is looked up, so a false reply
                // from the lookup below can follow a completed update.
                var updatedContent = await _channelFeedService.UpdateChannelFeedItem(content, CancellationToken.None);
                var feedItem = _channelFeedModel.FindChannelFeedItem(c => c.Id.Equals(message.Target.Id));

                if (feedItem == null)
                {
                    return false;
                }

                // The high-priority refresh runs before the updated content is assigned, so the
                // content from the service is what the item holds afterwards.
                await _channelFeedRefreshController.RefreshItemsById(feedItem.ChannelId, feedItem.Id, true, CancellationToken.None);

                feedItem.Content = updatedContent;

                await MarkChannelFeedItemAsViewed(feedItem);
                
                return true;
            }
            catch (Exception ex)
            {
                // Failures are recorded and logged at debug level only; no FeedErrorMessage is
                // published.
                _trackEventManager.TrackContentEvent("Unable to update content");
                Logger.Debug("Unable to update content: " + ex.Message);
                return false;
            }
        }

        private string ReplaceLineBreaks(string source)
        {
            // Both "\n" and the Unicode line separator U+2028 become "<br />"; null input gives
            // null. Example: "a\nb" becomes "a<br />b", while "a\r\nb" becomes "a\r<br />b"
            // because "\r" is left alone.
            var converted = source?.Replace("\n", "<br />");
            return converted?.Replace("\u2028", "<br />");
        }

        private Task PresentForcedPopup()
        {
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                try
                {
                    // Waiting inside the try block means the finally block releases the semaphore
                    // for every run, including the early returns below.
                    await _semaphoreSlim.WaitAsync();

                    // Nothing is shown until the app controller has started.
                    await WaitAppControllerStarted(CancellationToken.None);

                    // Only the newest forced-popup item by Timestamp is considered; if that one
                    // has been viewed, no popup is shown, even if older ones have not.
                    var item = _channelFeedModel.FeedItems.Where(cfi => cfi.IsForcedPopup).OrderByDescending(cfi => cfi.Timestamp)
                        .FirstOrDefault();
                    if (item == null || item.IsViewed)
                    {
                        return;
                    }

                    var viewParams = new ForcedPopupViewParams
                    {
                        PopupFeedItem = item,
                        PopupContent = await GetChannelFeedItemContent(item)
                    };

                    // Called before the null check through the null-conditional operator; without
                    // content the popup is skipped.
                    viewParams.PopupContent?.HideUserAvatar();

                    if (viewParams.PopupContent == null)
                    {
                        return;
                    }

                    // Navigation is awaited, so the item is marked as viewed only after the popup
                    // view returns; this keeps it from showing again after the next refresh.
                    await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<ForcedPopupViewModel, ForcedPopupViewParams, bool>(viewParams, null);

                    if (viewParams.PopupFeedItem != null)
                    {
                        await MarkChannelFeedItemAsViewed(viewParams.PopupFeedItem);
                    }
                }
                catch (Exception exception)
                {
                    // Errors while preparing or showing the popup are published, not rethrown,
                    // since no caller awaits this task.
                    _messageBroker.Publish(new FeedErrorMessage(exception.Message));
                }
                finally
                {
                    _semaphoreSlim.Release();
                }
            });
        }

        private async Task<ChannelFeedItemContent> GetChannelFeedItemContent(ChannelFeedItem item)
        {
            ChannelFeedItemContent content = null;

            // Offline content is tried first for items available offline; the service is called
            // only when that gives nothing.
            if (item.IsAvailableOffline)
            {
                content = await _channelFeedItemDownloadController.GetChannelFeedItemOfflineContent(item);
            }

            if (content == null)
            {
                // The open-access mode setting chooses which service endpoint is asked for the
                // content.
                if (AppConfigManager.Current.IsOpenAccessMode)
                {
                    content = await _channelFeedService.GetOpenAccessChannelFeedItemContent(item.Id);
                }
                else
                {
                    content = await _channelFeedService.GetChannelFeedItemContent(item.Id);
                }
            }

            return content;
        }

        private Task MarkChannelFeedItemAsViewed(ChannelFeedItem item)
        {
            // The Viewed time is set only on the first view, so later calls keep the original
            // time.
            if (!item.IsViewed)
            {
                item.IsViewed = true;
                item.Viewed = DateTime.UtcNow;
            }
            
            // The updated and new-comment flags are cleared on every call, and the item is saved
            // whether or not it was already viewed.
            item.IsUpdated = false;
            item.HasNewComment = false;
            return _channelFeedItemStore.Save(item);
        }

        private void ApplyPreUniAppChannelAccountIdFix(IEnumerable<Channel> channels)
        {
            // Items with an empty AccountId get the content scope's ContentLibraryId and are saved
            // one by one; items that already have an AccountId are left as they are. The save
            // tasks are not awaited. The other three AccountId methods below follow the same steps
            // for their own store.
            if (channels.Where(c => c.AccountId == Guid.Empty).Any())
            {
                foreach (var channel in channels)
                {
                    if (channel.AccountId == Guid.Empty)
                    {
                        channel.AccountId = _appContentScopeConstraint.ContentLibraryId;
                        _channelStore.Save(channel);
                    }
                }
            }
        }

        private void ApplyPreUniAppChannelFeedItemAccountIdFix(IEnumerable<ChannelFeedItem> channelFeedItems)
        {
            // Same steps as the channel method, for feed items and the feed item store.
            if (channelFeedItems.Where(c => c.AccountId == Guid.Empty).Any())
            {
                foreach (var channelFeedItem in channelFeedItems)
                {
                    if (channelFeedItem.AccountId == Guid.Empty)
                    {
                        channelFeedItem.AccountId = _appContentScopeConstraint.ContentLibraryId;
                        _channelFeedItemStore.Save(channelFeedItem);
                    }
                }
            }
        }

        private void ApplyPreUniAppCommentAccountIdFix(IEnumerable<Comment> comments)
        {
            // Same steps for comments and the comment store.
            if (comments.Where(c => c.AccountId == Guid.Empty).Any())
            {
                foreach (var comment in comments)
                {
                    if (comment.AccountId == Guid.Empty)
                    {
                        comment.AccountId = _appContentScopeConstraint.ContentLibraryId;
                        _commentStore.Save(comment);
                    }
                }
            }
        }

        private void ApplyPreUniAppCommentAttachmentAccountIdFix(IEnumerable<CommentMediaAttachment> attachments)
        {
            // Same steps for comment media attachments and their store.
            if (attachments.Where(c => c.AccountId == Guid.Empty).Any())
            {
                foreach (var attachment in attachments)
                {
                    if (attachment.AccountId == Guid.Empty)
                    {
                        attachment.AccountId = _appContentScopeConstraint.ContentLibraryId;
                        _commentMediaAttachmentStore.Save(attachment);
                    }
                }
            }
        }
    }
}
