/*
 * Keeps comment media attachments for all accounts in a private store and exposes Attachments, a
 * view filtered to the current content library that is re-filtered whenever the content scope
 * changes. Attachments are only ever added, removed or cleared; an incoming copy of a stored
 * attachment never updates it.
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
    public class CommentMediaAttachmentsModel : ContentScopeAwareModel, ICommentMediaAttachmentsModel
    {
        private readonly SynchronizedObservableCollection<CommentMediaAttachment> _attachments;

        public CommentMediaAttachmentsModel(IAppContentScopeConstraint contentScopeConstraint)
            : base(contentScopeConstraint)
        {
            _attachments = new SynchronizedObservableCollection<CommentMediaAttachment>();

            Attachments = new SynchronizedFilterAndSortCollection<CommentMediaAttachment>(_attachments);
            UpdateCommentMediaAttachmentFilter();
        }

        public ISynchronizedObservableCollection<CommentMediaAttachment> Attachments { get; }

        public IEnumerable<CommentMediaAttachment> AddAttachments(IEnumerable<CommentMediaAttachment> attachments)
        {
            lock (_attachments.SyncRoot)
            {
                // Only attachments not already in the unfiltered store, judged by
                // IdentifiableObjectComparer, are kept; copies of stored attachments are ignored
                // and not returned. Example: stored {X}, input {X, Y} adds and returns [Y].
                var modifiedAttachments = attachments.Where(attachment => !_attachments.Contains(attachment, new IdentifiableObjectComparer())).ToList();

                if (_attachments.Any())
                {
                    _attachments.AddRange(modifiedAttachments);
                }
                else
                {
                    // An empty store takes the list through ReplaceWith rather than AddRange.
                    _attachments.ReplaceWith(modifiedAttachments);
                }

                return modifiedAttachments;
            }
        }

        public IEnumerable<CommentMediaAttachment> GetCommentMediaAttachments(Comment comment)
        {
            lock (Attachments.SyncRoot)
            {
                // Reads the filtered view, so an attachment of another account is not returned
                // even if it matches the comment; the list is copied inside the lock.
                return Attachments.Where(a => a.CommentId.Equals(comment.Id)).ToList();
            }
        }

        public void RemoveAttachments(IEnumerable<CommentMediaAttachment> attachments)
        {
            lock (_attachments.SyncRoot)
            {
                _attachments.RemoveItems(attachments);
            }
        }

        public void Reset()
        {
            lock (_attachments.SyncRoot)
            {
                _attachments.Clear();
            }
        }
        
        protected override void OnContentScopeChanged()
        {
            UpdateCommentMediaAttachmentFilter();
        }

        /// <summary>
        /// ContentLibraryId is read on each filter call, and Refresh re-applies the filter to
        /// attachments already held.
        /// </summary>
        private void UpdateCommentMediaAttachmentFilter()
        {
            ((SynchronizedFilterAndSortCollection<CommentMediaAttachment>)Attachments).Filter = (attachment) =>
            {
                return attachment.AccountId.Equals(ContentLibraryId);
            };
            ((SynchronizedFilterAndSortCollection<CommentMediaAttachment>)Attachments).Refresh();
        }
    }
}
