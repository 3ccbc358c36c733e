using System;
using Newtonsoft.Json.Linq;

namespace PrivoDex.Core.Events
{
    // Carries the extras of a received or opened push notification.
    public class PushNotificationServiceArgs : EventArgs
    {
        public PushNotificationServiceArgs(JObject notificationPayload)
        {
            NotificationPayload = notificationPayload;
        }

        public JObject NotificationPayload { get; }
    }
}
