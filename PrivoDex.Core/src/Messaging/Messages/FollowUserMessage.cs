/*
 * Keeps only the Id read from the given User, not the User object itself, next to the
 * FollowUserAction to perform.
 */
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Follow or unfollow a user.
    /// </summary>
    public class FollowUserMessage
    {
        public FollowUserMessage(FollowUserAction action, User user)
        {
            Action = action;
            UserId = user.Id;
        }

        public FollowUserAction Action { get; }

        public Guid UserId { get; }
    }
}
