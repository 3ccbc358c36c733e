/*
 * Message carrying the full User object to act on, rather than just its ID.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Block a user.
    /// </summary>
    public class BlockUserMessage
    {
        public BlockUserMessage(User user)
        {
            User = user;
        }

        public User User { get; }
    }
}
