/*
 * Message wrapping a single admin channel value whose changes are to be applied; it only stores
 * the reference passed in.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class AdminUpdateChannelMessage
    {
        public AdminUpdateChannelMessage(AdminChannel channel)
        {
            Channel = channel;
        }
        /// <summary>
        /// Channel that should be updated.
        /// </summary>
        public AdminChannel Channel { get; }
    }
}
