/*
 * A content block for an image: source id and URL, image and caption alignment, caption text with
 * a HasCaption flag, and a hyperlink URL. SimplePostImageBlock builds on this type.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemImageBlock : ChannelFeedItemContentBlock
    {
        public ChannelFeedItemImageBlock(Guid blockId, int orderIndex) : base(blockId, orderIndex)
        {
        }

        public Guid ImageSourceId { get; set; }

        public string ImageSourceUrl { get; set; }

        public string Alignment { get; set; }

        public string CaptionAlignment { get; set; }

        public string CaptionText { get; set; }

        public bool HasCaption { get; set; }

        public string HyperlinkUrl { get; set; }
    }
}
