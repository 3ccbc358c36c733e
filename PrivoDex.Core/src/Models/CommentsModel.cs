/*
 * Holds comments for all accounts in a private store and shows them through Comments, a view
 * filtered to the current content library and re-filtered on scope change. New comments are added,
 * and known ones, matched by Id, get their text updated in place. Lookups read only the filtered
 * view, so comments of other accounts stay hidden from them.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System.Linq;

namespace PrivoDex.Core.Models
{
    public class CommentsModel : ContentScopeAwareModel, ICommentsModel
    {
        private readonly SynchronizedObservableCollection<Comment> _comments;

        public CommentsModel(IAppContentScopeConstraint contentScopeConstraint)
            : base(contentScopeConstraint)
        {
            _comments = new SynchronizedObservableCollection<Comment>();

            Comments = new SynchronizedFilterAndSortCollection<Comment>(_comments);
            UpdateCommentFilter();
        }

        public ISynchronizedObservableCollection<Comment> Comments { get; }

        /// <summary>
        /// Returns true when the comment was added or its text changed, and false when a comment
        /// with the same Id already has the same text. The search runs on the unfiltered store.
        /// </summary>
        public bool UpsertComment(Comment comment)
        {
            lock (_comments.SyncRoot)
            {
                var commentEntry = _comments.FirstOrDefault(c => c.Id.Equals(comment.Id));

                if (commentEntry != null)
                {
                    return UpdateComment(comment, commentEntry);
                }
                else
                {
                    _comments.Add(comment);
                    return true;
                }
            }
        }

        public IEnumerable<Comment> UpsertComments(IEnumerable<Comment> comments)
        {
            lock (_comments.SyncRoot)
            {
                // New comments are picked against the unfiltered store before UpdateComments runs.
                // The returned list holds new comments first, then changed ones, as the caller's
                // instances. Example: stored {A}, input {A with new text, B} gives [B, A].
                var newComments = comments.Where(comment => !_comments.Contains(comment, new IdentifiableObjectComparer<Comment>())).ToList();
                var updatedComments = UpdateComments(comments);
                var modifiedComments = newComments.Union(updatedComments, new IdentifiableObjectComparer<Comment>()).ToList();

                if (_comments.Any())
                {
                    _comments.AddRange(newComments);
                }
                else
                {
                    _comments.ReplaceWith(newComments);
                }

                return modifiedComments;
            }
        }

        public void RemoveComment(Comment comment)
        {
            lock (_comments.SyncRoot)
            {
                _comments.Remove(comment);
            }
        }

        public void RemoveComments(IEnumerable<Comment> comments)
        {
            lock (_comments.SyncRoot)
            {
                _comments.RemoveItems(comments);
            }
        }

        public IEnumerable<Comment> GetItemComments(ChannelFeedItem item)
        {
            lock (Comments.SyncRoot)
            {
                return Comments.Where(d => d.ChannelFeedItemId == item.Id).ToList();
            }
        }

        public Comment GetComment(Guid commentId)
        {
            lock (Comments.SyncRoot)
            {
                // Returns null when no comment in the filtered view has that Id, including a
                // comment stored under another account.
                return Comments.FirstOrDefault(c => c.Id == commentId);
            }
        }

        public void Reset()
        {
            lock (_comments.SyncRoot)
            {
                _comments.Clear();
            }
        }
        
        protected override void OnContentScopeChanged()
        {
            UpdateCommentFilter();
        }

        private void UpdateCommentFilter()
        {
            ((SynchronizedFilterAndSortCollection<Comment>)Comments).Filter = (comment) =>
            {
                return comment.AccountId.Equals(ContentLibraryId);
            };
            ((SynchronizedFilterAndSortCollection<Comment>)Comments).Refresh();
        }

        /// <summary>
        /// The trailing ToList runs UpdateComment once for each matching pair, right away inside
        /// the caller's lock.
        /// </summary>
        private IEnumerable<Comment> UpdateComments(IEnumerable<Comment> source)
        {
            var target = _comments;

            return source.Join(target, sourceItem => sourceItem.Id, targetItem => targetItem.Id,
                          (sourceItem, targetItem) => new { Source = sourceItem, Target = targetItem })
                         .ToList()
                         .Where(item => UpdateComment(item.Source, item.Target))
                         .Select(item => item.Source).ToList();
        }

        /// <summary>
        /// Only CommentText is compared and copied, so changes to any other field of an incoming
        /// comment are not applied to the stored one and do not count as a change.
        /// </summary>
        private bool UpdateComment(Comment source, Comment target)
        {
            var attachmentChange = false;

            if (source.CommentText != target.CommentText)
            {
                target.CommentText = source.CommentText;
                attachmentChange = true;
            }
            return attachmentChange;
        }
    }
}
