using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class AdminDeleteChannelMessage
    {
        public AdminDeleteChannelMessage(Guid channelId)
        {
            ChannelId = channelId;
        }
        /// <summary>
        /// Remote ID of the channel that is currently managed.
        /// </summary>
        public Guid ChannelId { get; }
    }
}
