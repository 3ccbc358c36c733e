/*
 * A posted comment with its author, time, text, image and media attachments, and nested replies.
 */
using System;
using System.Collections.Generic;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class CommentDTO
    {
        public Guid Id { get; set; }
        public Guid AccountId { get; set; }
        public Guid ParentCommentId { get; set; }
        /// <summary>
        /// Replies use the same type and nest recursively; no list is created here, so it may be
        /// null.
        /// </summary>
        public IList<CommentDTO> CommentReplies { get; set; }
        public IList<ImageSourceDTO> ImageAttachments { get; set; }
        public IList<MediaBlockSourceDTO> MediaAttachments { get; set; }
        public string CommentText { get; set; }
        public DateTime PostedAt { get; set; }
        public AppUserDTO PostedBy { get; set; }
    }
}
