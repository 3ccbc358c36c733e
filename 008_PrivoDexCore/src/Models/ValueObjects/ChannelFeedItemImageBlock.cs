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
    }
}
