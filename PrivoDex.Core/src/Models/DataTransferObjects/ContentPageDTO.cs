/*
 * A content page with its metadata, publish details, preview image, blocks, comments, reaction
 * counts with the viewer's own choices, availability responses, bookmark state and share code.
 */
using System;
using System.Collections.Generic;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ContentPageDTO
    {
        public Guid Id { get; set; }
        public Guid AccountId { get; set; }
        public string Title { get; set; }
        public bool HasPlayableMedia { get; set; }
        public int TotalPlayableMediaDuration { get; set; }
        public AuditDetailsDTO Created { get; set; }
        public PublishDetailsDTO PublishDetails { get; set; }
        public ImageSourceDTO PreviewImageSource { get; set; }
        /// <summary>
        /// Each block carries its own OrderIndex; this list keeps whatever order the source gave.
        /// </summary>
        public IList<BlockDTO> Blocks { get; set; }
        public IList<CommentDTO> Comments { get; set; }
        public int LikeCount { get; set; }
        public int UnlikeCount { get; set; }
        public bool LikedByMe { get; set; }
        public bool UnlikedByMe { get; set; }
        public IList<UserSummaryDTO> PositiveAvailabilityResponses { get; set; }
        public IList<UserSummaryDTO> NegativeAvailabilityResponses { get; set; }
        public bool IsBookmarked { get; set; }
        public string AppShareCode { get; set; }
    }
}
