/*
 * Asks for the content of one channel feed item to be loaded, carrying the item itself.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class LoadChannelFeedItemContentMessage
    {
        public LoadChannelFeedItemContentMessage(ChannelFeedItem item)
        {
            Item = item;
        }
        public ChannelFeedItem Item { get; }
    }
}
