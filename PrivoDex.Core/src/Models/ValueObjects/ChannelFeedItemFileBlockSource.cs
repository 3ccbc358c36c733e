/*
 * A content block describing a file: source id, title, extension, URL and size, all plain settable
 * properties with no notifications.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemFileBlockSource : ChannelFeedItemContentBlock
    {
        public ChannelFeedItemFileBlockSource(Guid blockId, int orderIndex) : base(blockId, orderIndex)
        {
        }

        public Guid FileSourceId { get; set; }

        public string FileSourceTitle { get; set; }

        public string FileSourceExtension { get; set; }

        public string FileSourceUrl { get; set; }

        public int FileSourceSize { get; set; }
    }
}
