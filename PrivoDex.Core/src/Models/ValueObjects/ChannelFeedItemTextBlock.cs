/*
 * A content block holding text and its alignment; both are plain auto-properties, so edits raise
 * no change notification.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemTextBlock : ChannelFeedItemContentBlock
    {
        public ChannelFeedItemTextBlock(Guid blockId, int orderIndex) : base(blockId, orderIndex)
        {
        }

        public string Text { get; set; }

        public ChannelFeedItemContentAligment TextAlignment { get; set; }
    }
}
