/*
 * Carries the whole channel feed item being liked, rather than just an identifier.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Like feed item
    /// </summary>
    public class LikeMessage
    {
        public LikeMessage(ChannelFeedItem item)
        {
            Item = item;
        }

        public ChannelFeedItem Item { get; }
    }
}
