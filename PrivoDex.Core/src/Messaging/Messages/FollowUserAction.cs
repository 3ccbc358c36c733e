/*
 * An enum for following or unfollowing a user.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public enum FollowUserAction
    {
        Follow,
        Unfollow
    }
}
