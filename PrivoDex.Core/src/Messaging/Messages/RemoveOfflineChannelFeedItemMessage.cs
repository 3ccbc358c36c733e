/*
 * Message carrying the channel feed item whose offline copy is to be removed.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class RemoveOfflineChannelFeedItemMessage
    {
        public RemoveOfflineChannelFeedItemMessage(ChannelFeedItem item)
        {
            Item = item;
        }

        public ChannelFeedItem Item { get; }
    }
}
