using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class AdminLoadChannelSettingsMessage
    {
        public AdminLoadChannelSettingsMessage(Guid channelId)
        {
            ChannelId = channelId;
        }
        /// <summary>
        /// Remote ID of the channel for which to load the settings.
        /// </summary>
        public Guid ChannelId { get; }
    }
}
