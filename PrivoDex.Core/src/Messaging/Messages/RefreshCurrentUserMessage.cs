/*
 * Refresh request for the current user; the forceRefresh argument, false by default, becomes
 * ForceAuthenticatedRefresh.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshCurrentUserMessage
    {
        public RefreshCurrentUserMessage(bool forceRefresh = false)
        {
            ForceAuthenticatedRefresh = forceRefresh;
        }

        public bool ForceAuthenticatedRefresh { get; }
    }
}
