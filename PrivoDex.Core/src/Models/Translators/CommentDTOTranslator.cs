/*
 * Converts a comment DTO into a Comment tied to the given content item, with its text parsed as
 * HTML. A separate method builds the comment's media attachments. Images use their largest
 * thumbnail as preview and the full image as source. Videos use the largest thumbnail of their
 * preview still and their largest media stream. Every attachment carries the comment's id and
 * account id.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Models.Translators
{
    public static class CommentDTOTranslator
    {
        public static Comment Translate(CommentDTO dto, System.Guid contentId)
        {
            return new Comment
            {
                Id = dto.Id,
                AccountId = dto.AccountId,
                ChannelFeedItemId = contentId,
                ParentCommentId = dto.ParentCommentId,
                CommentText = HtmlParsingUtils.ParseAsHtml(dto.CommentText),
                PostedAt = dto.PostedAt,
                AuthorId = dto.PostedBy.UserId,
                AuthorFullName = dto.PostedBy.FullName,
                AuthorAvatarUrl = dto.PostedBy.ImageUrl,
            };
        }

        public static List<CommentMediaAttachment> TranslateAttachments(CommentDTO dto)
        {
            var images = dto.ImageAttachments?.Select(cia => new CommentMediaAttachment(cia.Id, dto.AccountId, MediaAttachmentType.Image, cia.GetLargestThumbnail()?.Url, cia.GetFull()?.Url, dto.Id)).ToList();
            var videos = dto.MediaAttachments?.Select(cva => new CommentMediaAttachment(cva.Id, dto.AccountId, MediaAttachmentType.Video, cva.PreviewStillSource?.GetLargestThumbnail()?.Url, cva.GetLargestMediaSourceStream()?.Url, dto.Id)).ToList();
            var attachments = new List<CommentMediaAttachment>();
            // Either collection may be null, in which case the result holds only the other kind or
            // is empty; images always come before videos.
            if (images != null) attachments.AddRange(images);
            if (videos != null) attachments.AddRange(videos);
            return attachments;
        }
    }
}
