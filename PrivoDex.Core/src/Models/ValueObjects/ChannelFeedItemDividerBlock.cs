/*
 * A content block with no data beyond the shared id and order index.
 */
using System;
namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemDividerBlock : ChannelFeedItemContentBlock
    {
        public ChannelFeedItemDividerBlock(Guid blockId, int orderIndex) : base(blockId, orderIndex)
        {
        }
    }
}
