/*
 * Message carrying a full list of admin channel entries in their new order; the list reference is
 * stored as given, not copied.
 */
using PrivoDex.Core.Models.ValueObjects;
using System.Collections.Generic;

namespace PrivoDex.Core.Messaging.Messages
{
    public class AdminReorderChannelsMessage
    {
        public AdminReorderChannelsMessage(IList<AdminChannel> channels)
        {
            Channels = channels;
        }
        /// <summary>
        /// Updated channel setup list.
        /// </summary>
        public IList<AdminChannel> Channels { get; }
    }
}
