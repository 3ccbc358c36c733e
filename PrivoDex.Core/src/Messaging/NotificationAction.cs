/*
 * The two notification actions: opened or received.
 */
namespace PrivoDex.Core.Messaging
{
    public enum NotificationAction
    {
        Opened,
        Received
    }
}
