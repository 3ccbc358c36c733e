/*
 * Holds a single comment's display data and derives the thread-reply button state from the reply
 * count, the last-reply flag and the presence of a command.
 */
using System.Collections.Generic;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Wraps one comment for display, together with its attachments and the commands a comment row
    /// can run.
    /// </summary>
    public class CommentViewModel : MvxViewModel
    {
        public CommentViewModel(Comment comment, IEnumerable<CommentMediaAttachment> commentAttachments,
            IMvxCommand showAuthorProfileCommand, IMvxCommand replyCommand,
            IMvxCommand showAllRepliesCommand)
        {
            Comment = comment;

            CommentAttachments = commentAttachments;

            ShowAuthorProfileCommand = showAuthorProfileCommand;

            ReplyCommand = replyCommand;

            ShowAllRepliesCommand = showAllRepliesCommand;
        }

        public Comment Comment { get; }

        public IEnumerable<CommentMediaAttachment> CommentAttachments { get; }

        public IMvxCommand ShowAuthorProfileCommand { get; }

        public IMvxCommand ReplyCommand { get; }

        public IMvxCommand ShowAllRepliesCommand { get; }

        /// <summary>
        /// TotalThreadReplies and IsLastReply are set by the caller and raise no change
        /// notification.
        /// </summary>
        public int TotalThreadReplies { get; set; }

        public bool IsLastReply { get; set; }

        /// <summary>
        /// For example, the last reply with TotalThreadReplies 3 and a command shows the button.
        /// With a total of 2, it does not.
        /// </summary>
        public bool ShowAllRepliesButton => IsLastReply && TotalThreadReplies > 2 && ShowAllRepliesCommand != null;

        /// <summary>
        /// The {0} in the localized title is replaced with the reply count.
        /// </summary>
        public string ShowAllRepliesButtonTitle => LocalizationResources.ShowAllNRepliesButtonTitle.Replace("{0}", TotalThreadReplies.ToString());

        public bool HasCommentText => !string.IsNullOrEmpty(Comment.CommentText);

        public bool IsThread => !Comment.IsCommentReply;

        public bool IsReply => Comment.IsCommentReply;
    }
}
