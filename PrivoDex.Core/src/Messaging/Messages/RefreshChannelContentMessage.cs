/*
 * Asks for the content of one channel to be refreshed, carrying the Channel object itself.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshChannelContentMessage
    {
        public RefreshChannelContentMessage(Channel channel)
        {
            Channel = channel;
        }

        public Channel Channel { get; }
    }
}
