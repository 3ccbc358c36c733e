using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging
{
    public class SwitchAccountOnNotificationMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SwitchAccountOnNotificationMessage" />.
        /// </summary>
        public SwitchAccountOnNotificationMessage(NotificationAction action, Notification notification)
        {
            Action = action;
            Notification = notification;
        }

        /// <summary>
        /// Property <c>Action</c> gets the notification action.
        /// </summary>
        public NotificationAction Action { get; }
        public Notification Notification { get; }
    }
}
