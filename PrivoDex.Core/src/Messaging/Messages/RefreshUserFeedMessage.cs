/*
 * Takes a User but stores only its Id, identifying whose feed to refresh.
 */
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshUserFeedMessage
    {
        public RefreshUserFeedMessage(User user)
        {
            UserId = user.Id;
        }

        public Guid UserId { get; }
    }
}
