/*
 * Carries a notification that has arrived, as the full Notification object given to the
 * constructor.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class NotificationReceivedMessage
    {
        public NotificationReceivedMessage(Notification notification)
        {
            Notification = notification;
        }
        public Notification Notification { get; }
    }
}
