/*
 * Immutable message carrying what is needed to create a channel: a name, plus an optional icon
 * resource ID and an optional parent channel ID.
 */
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class AdminCreateChannelMessage
    {
        /// <summary>
        /// Both shorter constructors chain to the three-argument one, so any omitted ID ends up
        /// null rather than Guid.Empty.
        /// </summary>
        public AdminCreateChannelMessage(string channelName) : this(channelName, null, null)
        {
        }

        public AdminCreateChannelMessage(string channelName, Guid? channelIconRemoteResourceId) : this(channelName, channelIconRemoteResourceId, null)
        {
        }

        public AdminCreateChannelMessage(string channelName, Guid? channelIconRemoteResourceId, Guid? parentChannelId)
        {
            ChannelName = channelName;
            ChannelIconRemoteResourceId = channelIconRemoteResourceId;
            ParentChannelId = parentChannelId;
        }

        public string ChannelName { get; }
        public Guid? ChannelIconRemoteResourceId { get; }
        public Guid? ParentChannelId { get; }
    }
}
