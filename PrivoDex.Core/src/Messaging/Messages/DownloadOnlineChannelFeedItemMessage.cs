/*
 * Message wrapping the channel feed item to download, stored exactly as passed in.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class DownloadOnlineChannelFeedItemMessage
    {
        public DownloadOnlineChannelFeedItemMessage(ChannelFeedItem item)
        {
            Item = item;
        }

        public ChannelFeedItem Item { get; }
    }
}
