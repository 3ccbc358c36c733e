/*
 * Message carrying the channel feed item to unpublish, stored exactly as passed in.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class UnpublishChannelFeedItemMessage
    {
        public UnpublishChannelFeedItemMessage(ChannelFeedItem item)
        {
            Item = item;
        }

        public ChannelFeedItem Item { get; }
    }
}
