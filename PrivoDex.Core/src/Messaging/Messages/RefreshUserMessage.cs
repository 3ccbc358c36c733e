/*
 * Both constructors end up holding just a Guid: one copies it from a User, the other takes it
 * directly.
 */
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshUserMessage
    {
        public RefreshUserMessage(User user)
        {
            UserId = user.Id;
        }

        public RefreshUserMessage(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; }
    }
}
