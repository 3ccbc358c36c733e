/*
 * Describes one media item attached to a comment, with every value except AccountId fixed at
 * construction.
 */
using MvvmCross.ViewModels;
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class CommentMediaAttachment : MvxNotifyPropertyChanged, IIdentifiableObject
    {
        public CommentMediaAttachment(Guid id, Guid accountId, MediaAttachmentType type, string thumbnailUrl, string sourceUrl, Guid commentId)
        {
            Id = id;
            AccountId = accountId;
            MediaType = type;
            ThumbnailUrl = thumbnailUrl;
            SourceUrl = sourceUrl;
            CommentId = commentId;
        }

        public Guid Id { get; }

        public Guid AccountId { get; set; }

        public Guid CommentId {get;}

        public MediaAttachmentType MediaType { get; }

        public string ThumbnailUrl { get; }

        public string SourceUrl { get; }

        /// <summary>
        /// Only the Video type counts as playable; images and any other type give false.
        /// </summary>
        public bool IsPlayable => MediaType == MediaAttachmentType.Video;
    }
}
