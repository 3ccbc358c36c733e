using PrivoDex.Core.Models.ValueObjects;
using System.Collections.Generic;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Publish a comment with text and media attachments on a feed item or comment.
    /// </summary>
    public class PublishCommentMessage
    {
        public PublishCommentMessage(ChannelFeedItem targetContent, Comment targetComment, string commentText, IList<IMediaAttachment> commentAttachments)
        {
            TargetContent = targetContent;
            TargetComment = targetComment;
            CommentText = commentText;
            CommentAttachments = commentAttachments;
        }
        
        public string CommentText { get; }
        public IList<IMediaAttachment> CommentAttachments { get; }
        public Comment TargetComment { get; }
        public ChannelFeedItem TargetContent { get; }
    }
}
