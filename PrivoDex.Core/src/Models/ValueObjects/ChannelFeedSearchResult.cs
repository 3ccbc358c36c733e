/*
 * Bundles matching feed items, comments and comment attachments; each list starts empty but can be
 * replaced through its setter.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedSearchResult
    {
        public List<ChannelFeedItem> ChannelFeedItems { get; set; } = new List<ChannelFeedItem>();

        public List<Comment> Comments { get; set; } = new List<Comment>();

        public List<CommentMediaAttachment> CommentAttachments { get; set; } = new List<CommentMediaAttachment>();
    }
}
