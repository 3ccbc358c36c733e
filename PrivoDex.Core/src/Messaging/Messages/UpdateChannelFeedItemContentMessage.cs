/*
 * Pairs an existing channel feed item with the new post content to apply to it, both stored by
 * reference as passed.
 */
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class UpdateChannelFeedItemContentMessage
    {
        public UpdateChannelFeedItemContentMessage(ChannelFeedItem target, ISimplePostModel content)
        {
            Target = target;
            Content = content;
        }
        public ChannelFeedItem Target { get; }
        public ISimplePostModel Content { get; }
    }
}
