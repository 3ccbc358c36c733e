/*
 * Requests a user-list refresh; the priority flag defaults to false, which gives a normal-priority
 * refresh.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshUserListMessage
    {
        public RefreshUserListMessage(bool highPriorityRefresh = false)
        {
            IsHighPriorityRefresh = highPriorityRefresh;
        }

        public bool IsHighPriorityRefresh { get; }
    }
}
