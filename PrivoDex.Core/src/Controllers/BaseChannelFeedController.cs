/*
 * Provides the shared save and remove logic for feed controllers. Each change is applied to both
 * the in-memory models and the persistent stores for feed items, comments and comment media
 * attachments. A search result is upserted in a fixed order: attachments, then comments, then feed
 * items. The removal check runs in two stages. It first collects the comments of removed feed
 * items plus the local comments the response no longer contains, then does the same for those
 * comments' attachments, deleting each set from its model and store.
 */
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace PrivoDex.Core.Controllers
{
    public abstract class BaseChannelFeedController
    {
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly ICommentsModel _commentsModel;
        private readonly ICommentMediaAttachmentsModel _commentMediaAttachmentsModel;
        private readonly IPersistentStore<ChannelFeedItem> _channelFeedItemStore;
        private readonly IPersistentStore<Comment> _commentStore;
        private readonly IPersistentStore<CommentMediaAttachment> _commentMediaAttachmentStore;

        public BaseChannelFeedController(IChannelFeedModel channelFeedModel,
                                         ICommentsModel commentsModel,
                                         ICommentMediaAttachmentsModel commentMediaAttachmentsModel,
                                         IPersistentStore<ChannelFeedItem> channelFeedItemStore,
                                         IPersistentStore<Comment> commentStore,
                                         IPersistentStore<CommentMediaAttachment> commentMediaAttachmentStore)
        {
            _channelFeedModel = channelFeedModel;
            _commentsModel = commentsModel;
            _commentMediaAttachmentsModel = commentMediaAttachmentsModel;
            _channelFeedItemStore = channelFeedItemStore;
            _commentStore = commentStore;
            _commentMediaAttachmentStore = commentMediaAttachmentStore;
        }

        protected async Task UpsertChannelFeedSearchResult(ChannelFeedSearchResult searchResult)
        {
            // The order is attachments, then comments, then feed items, and each step is awaited
            // before the next starts.
            await InsertCommentMediaAttachments(searchResult.CommentAttachments);
            await UpsertComments(searchResult.Comments);
            await UpsertChannelFeedItems(searchResult.ChannelFeedItems);
        }

        protected void RemoveChannelFeedItems(List<ChannelFeedItem> feedItems)
        {
            // Feed items are removed from the store before the model, while comments and
            // attachments below are removed from the model first.
            _channelFeedItemStore.Remove(feedItems);
            _channelFeedModel.RemoveChannelFeedItems(feedItems);
        }

        protected void RemoveComments(List<Comment> comments)
        {
            _commentsModel.RemoveComments(comments);
            _commentStore.Remove(comments);
        }

        protected void RemoveCommentMediaAttachments(List<CommentMediaAttachment> commentMediaAttachments)
        {
            _commentMediaAttachmentsModel.RemoveAttachments(commentMediaAttachments);
            _commentMediaAttachmentStore.Remove(commentMediaAttachments);
        }

        protected void CommentCheckRemovedItems(ChannelFeedSearchResult searchResult, List<ChannelFeedItem> removedChannelFeedItems)
        {
            // Search Removed ChannelFeedItems for their associated Comments
            var allComments = removedChannelFeedItems.SelectMany(item => _commentsModel.GetItemComments(item)).ToList();

            // Filter for duplicates in case there were other ChannelFeedItems in the response
            foreach (var item in searchResult.ChannelFeedItems)
            {
                // This keeps local comments of a returned item that are missing from the response.
                // Suppose item A is returned, the model holds c1 and c2 for it, and the response
                // has only c1: then c2 is queued for removal. If the response has no comments, All
                // is true, so every local comment of A is queued.
                var newComments = _commentsModel.GetItemComments(item).Where(comment => searchResult.Comments.All(c => !c.Id.Equals(comment.Id))).ToList();
                allComments.AddRange(newComments);
            }

            // Remove them from their respective models & stores
            if (allComments.Any())
            {
                RemoveComments(allComments);
            }

            // This always runs, even when no comments were queued, because it also checks
            // attachments of the comments in the response.
            CommentMediaAttachmentCheckRemovedItems(searchResult, allComments);
        }

        private void CommentMediaAttachmentCheckRemovedItems(ChannelFeedSearchResult searchResult, List<Comment> removedComments)
        {
            // Search Removed Comments for their associated CommentMediaAttachments
            var allCommentMediaAttachments = new List<CommentMediaAttachment>(removedComments.SelectMany(comment => _commentMediaAttachmentsModel.GetCommentMediaAttachments(comment).ToList()));

            // Filter for duplicates in case there were other Comments in the response
            foreach (var comment in searchResult.Comments)
            {
                // The same rule one level down: attachments held locally for a returned comment
                // but absent from the response's attachments are queued for removal.
                var newComments = _commentMediaAttachmentsModel.GetCommentMediaAttachments(comment).Where(attachment => searchResult.CommentAttachments.All(a => !a.Id.Equals(attachment.Id))).ToList();
                allCommentMediaAttachments.AddRange(newComments);
            }

            // Remove them from their respective models & stores
            if (allCommentMediaAttachments.Any())
            {
                RemoveCommentMediaAttachments(allCommentMediaAttachments);
            }
        }

        private async Task UpsertChannelFeedItems(List<ChannelFeedItem> feedItems)
        {
            foreach (var feedItem in feedItems)
            {
                // Each item is awaited in turn before the model sees the batch, so the IsPortrait
                // update is in place when items are merged and saved.
                await UpdateChannelFeedItemIsPortraitHelper.UpdateChannelFeedItemIsPortrait(feedItem).ConfigureAwait(false);
            }

            // The model merges the batch and returns the items it wants persisted, and only those
            // are saved.
            var itemsToUpdate = _channelFeedModel.UpsertChannelFeedItems(feedItems);
            await _channelFeedItemStore.Save(itemsToUpdate).ConfigureAwait(false);
        }

        private Task UpsertComments(List<Comment> comments)
        {
            var updatedComments = _commentsModel.UpsertComments(comments);

            // Unlike attachments, the store is called even when the model reports no updated
            // comments.
            return _commentStore.Save(updatedComments);
        }

        private Task InsertCommentMediaAttachments(List<CommentMediaAttachment> attachments)
        {
            var updatedAttachments = _commentMediaAttachmentsModel.AddAttachments(attachments);

            // When nothing was added, the store call is skipped and an already completed task is
            // returned.
            if (!updatedAttachments.Any())
            {
                return Task.CompletedTask;
            }

            return _commentMediaAttachmentStore.Save(updatedAttachments);
        }
    }
}
