/*
 * Declares events for a received notification, an opened notification and a change of ChannelId,
 * along with calls to enable, disable and check push notifications and to reset the badge.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.Events;

namespace PrivoDex.Core.Services
{
    public interface IPushNotificationService
    {
        // Null until the device has a push channel.
        string ChannelId { get; }

        event EventHandler<PushNotificationServiceArgs> NotificationReceived;

        event EventHandler<PushNotificationServiceArgs> NotificationOpened;

        event EventHandler ChannelIdUpdated;

        Task DisablePushNotifications();

        Task EnablePushNotifications();

        Task<bool> CheckPushNotificationsEnabled();

        void ResetBadge();
    }
}
