/*
 * Identifies the user only by Guid, so no User object is needed to send it.
 */
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Deletes a user
    /// </summary>
    public class DeleteUserMessage
    {
        public DeleteUserMessage(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; }
    }
}
