/*
 * Carries the notification that was opened, as the full Notification object passed to the
 * constructor.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class NotificationOpenedMessage
    {
        public NotificationOpenedMessage(Notification notification)
        {
            Notification = notification;
        }
        public Notification Notification { get; }
    }
}
