/*
 * Represents one comment on a feed item as a view model. Only ParentCommentId and the reply-target
 * selection raise change notifications, and whether the comment is a reply is derived from the
 * parent id.
 */
using MvvmCross.ViewModels;
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class Comment : MvxViewModel, IIdentifiableObject
    {
        private bool _isSelectedAsReplyTarget;
        private Guid _parentCommentId;

        public Guid Id { get; set; }

        public Guid AccountId { get; set; }

        public Guid ChannelFeedItemId { get; set; }

        public Guid ParentCommentId
        {
            get { return _parentCommentId; }
            set
            {
                if(_parentCommentId == value) { return; }
                _parentCommentId = value;
                // The derived IsCommentReply is raised alongside, since it reads ParentCommentId
                // and has no setter of its own to announce changes.
                RaisePropertyChanged("ParentCommentId");
                RaisePropertyChanged("IsCommentReply");
            }
        }

        public string CommentText { get; set; }

        public DateTime PostedAt { get; set; }

        public Guid AuthorId { get; set; }

        public string AuthorFullName { get; set; }

        public string AuthorAvatarUrl { get; set; }

        public bool IsSelectedAsReplyTarget
        {
            get { return _isSelectedAsReplyTarget; }
            set
            {
                if(_isSelectedAsReplyTarget == value) { return; }
                _isSelectedAsReplyTarget = value;
                RaisePropertyChanged("IsSelectedAsReplyTarget");
            }
        }

        /// <summary>
        /// Guid.Empty marks a top-level comment; any other parent id makes this true.
        /// </summary>
        public bool IsCommentReply => ParentCommentId != Guid.Empty;
    }
}
