/*
 * A content block with a title and an action URL, both plain settable strings.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemButtonBlock : ChannelFeedItemContentBlock
    {
        public ChannelFeedItemButtonBlock(Guid blockId, int orderIndex) : base(blockId, orderIndex)
        {
        }

        public string Title { get; set; }

        public string ActionUrl { get; set; }
    }
}
