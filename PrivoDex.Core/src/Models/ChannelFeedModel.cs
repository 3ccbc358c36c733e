/*
 * Keeps a thread-synchronized store of channel feed items and exposes a filtered view of it that
 * shows only items whose AccountId equals the current ContentLibraryId. Writers lock the store's
 * SyncRoot and either add incoming items or merge them field by field into the instance already
 * held with the same Id, reporting which ones changed. When the content scope changes, the view's
 * filter is rebuilt and refreshed. Items marked as available offline are never overwritten by a
 * merge.
 */
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.Models.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Models
{
    public class ChannelFeedModel : ContentScopeAwareModel, IChannelFeedModel
    {
        #region - Private Members -

        /// <summary>
        /// Backing store holding every item for all accounts; FeedItems wraps it with filtering and
        /// sorting.
        /// </summary>
        private readonly SynchronizedObservableCollection<ChannelFeedItem> _feedItems;

        #endregion - Private Members -

        #region - Constructors -

        public ChannelFeedModel(IAppContentScopeConstraint contentScopeConstraint) : base(contentScopeConstraint)
        {
            this._feedItems = new SynchronizedObservableCollection<ChannelFeedItem>();
            this.FeedItems = new SynchronizedFilterAndSortCollection<ChannelFeedItem>(this._feedItems);

            // Installs the account filter so the view is filtered from the start.
            this.UpdateChannelFeedItemFilter();
        }

        #endregion - Constructors -

        #region - Public Properties -

        public ISynchronizedObservableCollection<ChannelFeedItem> FeedItems { get; }

        #endregion - Public Properties -

        #region - Public Methods -

        /// <summary>
        /// Looks up an existing item by Id. If one is found, the new values are copied into that
        /// stored instance and the result tells whether anything changed. Otherwise the item is
        /// added and true is returned.
        /// </summary>
        public bool UpsertChannelFeedItem(ChannelFeedItem feedItem)
        {
            lock (this._feedItems.SyncRoot)
            {
                var itemToUpdate = this._feedItems.FirstOrDefault(fi => fi.Id.Equals(feedItem.Id));
                if (itemToUpdate != null)
                {
                    return this.UpdateChannelFeedItem(feedItem, itemToUpdate);
                }

                this._feedItems.Add(feedItem);
                return true;
            }
        }

        public IEnumerable<ChannelFeedItem> UpsertChannelFeedItems(IEnumerable<ChannelFeedItem> feedItems)
        {
            lock(this._feedItems.SyncRoot)
            {
                // New items are chosen before any merging, by testing the current store with the
                // IdentifiableObjectComparer. Two incoming items that share an Id not yet stored
                // are both added.
                var newItems = feedItems
                    .Where(feedItem => !this._feedItems.Contains(feedItem, new IdentifiableObjectComparer<ChannelFeedItem>()))
                    .ToList();

                // Holds the stored instances that actually changed, not the incoming objects.
                var updatedChanels = this.UpdateChannelFeedItems(feedItems);

                // The result is the added items plus the changed existing ones, with duplicates
                // removed by the comparer.
                var channelFeedItems = newItems
                    .Union(updatedChanels, new IdentifiableObjectComparer<ChannelFeedItem>())
                    .ToList();

                // An empty store has its contents replaced by the new items; otherwise they are
                // appended.
                if (this._feedItems.Any())
                {
                    this._feedItems.AddRange(newItems);
                }
                else
                {
                    this._feedItems.ReplaceWith(newItems);
                }

                return channelFeedItems;
            }
        }

        public void RemoveChannelFeedItem(ChannelFeedItem feedItem)
        {
            lock(this._feedItems.SyncRoot)
            {
                this._feedItems.Remove(feedItem);
            }
        }

        public void RemoveChannelFeedItems(IEnumerable<ChannelFeedItem> feedItems)
        {
            lock(this._feedItems.SyncRoot)
            {
                this._feedItems.RemoveItems(feedItems);
            }
        }

        public ChannelFeedItem FindChannelFeedItem(System.Func<ChannelFeedItem, bool> predicate)
        {
            // Reads through the filtered view, so only items for the current ContentLibraryId can
            // be found.
            lock(this.FeedItems.SyncRoot)
            {
                return this.FeedItems.FirstOrDefault(predicate);
            }
        }

        public IEnumerable<ChannelFeedItem> FindChannelFeedItems(System.Func<ChannelFeedItem, bool> predicate)
        {
            lock(this.FeedItems.SyncRoot)
            {
                return this.FeedItems.Where(predicate).ToList();
            }
        }

        /// <summary>
        /// Clears the backing store, which also empties the filtered view.
        /// </summary>
        public void Reset()
        {
            lock(this._feedItems.SyncRoot)
            {
                this._feedItems.Clear();
            }
        }

        #endregion - Public Methods -

        #region - Event Methods -

        protected override void OnContentScopeChanged()
        {
            this.UpdateChannelFeedItemFilter();
        }

        #endregion - Event Methods -

        #region - Private Methods -

        /// <summary>
        /// The filter lambda reads ContentLibraryId each time it runs, and Refresh re-evaluates the
        /// view under the new scope.
        /// </summary>
        private void UpdateChannelFeedItemFilter()
        {
            ((SynchronizedFilterAndSortCollection<ChannelFeedItem>)this.FeedItems).Filter = item => item.AccountId.Equals(this.ContentLibraryId);
            ((SynchronizedFilterAndSortCollection<ChannelFeedItem>)this.FeedItems).Refresh();
        }

        /// <summary>
        /// Pairs each incoming item with every stored item that has the same Id. The first ToList
        /// finishes the join before any target is changed. The Where then merges each pair once and
        /// keeps the targets that changed. An Id that appears twice in the source is merged twice,
        /// in source order.
        /// </summary>
        private IEnumerable<ChannelFeedItem> UpdateChannelFeedItems(IEnumerable<ChannelFeedItem> source)
        {
            var existingItems = this._feedItems;
            return source
                .Join(existingItems, sourceItem => sourceItem.Id, targetItem => targetItem.Id, (sourceItem, targetItem) => new { Source = sourceItem, Target = targetItem })
                .ToList()
                .Where(item => this.UpdateChannelFeedItem(item.Source, item.Target))
                .Select(item => item.Target)
                .ToList();
        }

        private bool UpdateChannelFeedItem(ChannelFeedItem source, ChannelFeedItem target)
        {
            var hasChanges = false;

            // Stored items flagged IsAvailableOffline are left untouched and reported as
            // unchanged.
            if (target.IsAvailableOffline)
            {
                return false;
            }

            if (source.ChannelId != target.ChannelId)
            {
                target.ChannelId = source.ChannelId;
                hasChanges = true;
            }

            if (source.ChannelName != target.ChannelName)
            {
                target.ChannelName = source.ChannelName;
                hasChanges = true;
            }

            if (source.ChannelIconUrl != target.ChannelIconUrl)
            {
                target.ChannelIconUrl = source.ChannelIconUrl;
                hasChanges = true;
            }

            if (source.HasPlayableMedia != target.HasPlayableMedia)
            {
                target.HasPlayableMedia = source.HasPlayableMedia;
                hasChanges = true;
            }

            if (source.ThumbnailUrl != target.ThumbnailUrl)
            {
                target.ThumbnailUrl = source.ThumbnailUrl;
                hasChanges = true;
            }

            if (source.PromotedImageUrl != target.PromotedImageUrl)
            {
                target.PromotedImageUrl = source.PromotedImageUrl;
                hasChanges = true;
            }

            if (source.Title != target.Title)
            {
                target.Title = source.Title;
                hasChanges = true;
            }

            if (source.TotalPlayableMediaDuration != target.TotalPlayableMediaDuration)
            {
                target.TotalPlayableMediaDuration = source.TotalPlayableMediaDuration;
                hasChanges = true;
            }

            // UpdatedDate only moves forward. If the target holds 10:00 and the source 10:05, the
            // target takes 10:05 and IsUpdated becomes true. A source at 09:55 changes nothing,
            // and IsUpdated is never cleared here.
            if (System.DateTime.Compare(source.UpdatedDate, target.UpdatedDate) > 0)
            {
                target.IsUpdated = System.DateTime.Compare(source.UpdatedDate, target.UpdatedDate) > 0;
                target.UpdatedDate = source.UpdatedDate;
                hasChanges = true;
            }

            if (source.AuthorName != target.AuthorName)
            {
                target.AuthorName = source.AuthorName;
                hasChanges = true;
            }

            if (source.IsBookmarked != target.IsBookmarked)
            {
                target.IsBookmarked = source.IsBookmarked;
                hasChanges = true;
            }

            if (source.IsLiked != target.IsLiked)
            {
                target.IsLiked = source.IsLiked;
                hasChanges = true;
            }

            if (source.IsUnliked != target.IsUnliked)
            {
                target.IsUnliked = source.IsUnliked;
                hasChanges = true;
            }

            if (source.LikeCount != target.LikeCount)
            {
                target.LikeCount = source.LikeCount;
                hasChanges = true;
            }

            if (source.UnlikeCount != target.UnlikeCount)
            {
                target.UnlikeCount = source.UnlikeCount;
                hasChanges = true;
            }

            if (source.LikeUsers != target.LikeUsers)
            {
                target.LikeUsers = source.LikeUsers;
                hasChanges = true;
            }

            if (source.UnlikeUsers != target.UnlikeUsers)
            {
                target.UnlikeUsers = source.UnlikeUsers;
                hasChanges = true;
            }

            // A rise in CommentCount, such as 3 to 5, sets HasNewComment before the count is
            // copied below. A drop only copies the count and leaves the flag as it was.
            if (source.CommentCount > target.CommentCount)
            {
                target.HasNewComment = true;
                hasChanges = true;
            }

            if (source.CommentCount != target.CommentCount)
            {
                target.CommentCount = source.CommentCount;
                hasChanges = true;
            }

            if (source.AppShareCode != target.AppShareCode)
            {
                target.AppShareCode = source.AppShareCode;
                hasChanges = true;
            }

            if (source.IsForcedPopup != target.IsForcedPopup)
            {
                target.IsForcedPopup = source.IsForcedPopup;
                hasChanges = true;
            }

            if (source.HasPortraitThumbnail != target.HasPortraitThumbnail)
            {
                target.HasPortraitThumbnail = source.HasPortraitThumbnail;
                hasChanges = true;
            }

            if (source.ThumbnailAspectRatio != target.ThumbnailAspectRatio)
            {
                target.ThumbnailAspectRatio = source.ThumbnailAspectRatio;
                hasChanges = true;
            }

            if (source.PublishedWithNotification != target.PublishedWithNotification)
            {
                target.PublishedWithNotification = source.PublishedWithNotification;
                hasChanges = true;
            }

            if (source.AuthorUserId != target.AuthorUserId)
            {
                target.AuthorUserId = source.AuthorUserId;
                hasChanges = true;
            }

            // True when at least one field was copied or a flag was set.
            return hasChanges;
        }

        #endregion - Private Methods -
    }
}
