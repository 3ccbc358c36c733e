/*
 * Carries the whole channel feed item whose like is removed, in the same shape as the like
 * message.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Unlike feed item
    /// </summary>
    public class UnlikeMessage
    {
        public UnlikeMessage(ChannelFeedItem item)
        {
            Item = item;
        }

        public ChannelFeedItem Item { get; }
    }
}
