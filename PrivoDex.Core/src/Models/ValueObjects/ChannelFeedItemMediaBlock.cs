/*
 * A content block for playable media, holding a still preview image's id and URL, the media
 * source's id, URL, duration and format, and caption text, alignment and flag. All are plain
 * properties that raise no notifications.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemMediaBlock : ChannelFeedItemContentBlock
    {
        public ChannelFeedItemMediaBlock(Guid blockId, int orderIndex) : base(blockId, orderIndex)
        {
        }

        public Guid PreviewStillImageSourceId { get; set; }

        public string PreviewStillUrl { get; set; }

        public Guid MediaSourceId { get; set; }

        public string MediaSourceUrl { get; set; }

        public int MediaSourceDuration { get; set; }

        public string MediaSourceFormat { get; set; }

        public string CaptionAlignment { get; set; }

        public string CaptionText { get; set; }

        public bool HasCaption { get; set; }
    }
}
