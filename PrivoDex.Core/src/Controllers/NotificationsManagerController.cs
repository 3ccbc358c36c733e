/*
 * Handles ToggleChannelNotificationsMessage by calling the push opt-in or opt-out service for the
 * target channel on a background thread. Only when the service reports success does it update the
 * channel's HasEnabledPushNotifications flag and save the channel to the persistent store, so a
 * failed call leaves the local state unchanged.
 */
using System.Threading;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Controllers
{
    public class NotificationsManagerController
    {
        IMessageBroker _messageBroker;
        IPersistentStore<Channel> _channelStore;
        IChannelNotificationsService _channelNotificationsService;

        public NotificationsManagerController(IMessageBroker messageBroker, IPersistentStore<Channel> channelStore, IChannelNotificationsService channelNotificationsService)
        {
            _messageBroker = messageBroker;
            _channelStore = channelStore;
            _channelNotificationsService = channelNotificationsService;
            _messageBroker.Subscribe<ToggleChannelNotificationsMessage>(ToggleChannelNotificationsMessage_Handler);
        }

        void ToggleChannelNotificationsMessage_Handler(ToggleChannelNotificationsMessage message)
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                // OptOut calls the opt-out service, and every other action value calls opt-in. The
                // calls pass CancellationToken.None, so there is no timeout here.
                var success = message.Action == ToggleChannelNotificationsAction.OptOut ?
                    await _channelNotificationsService.OptOutForChannelPushNotifications(message.Target, CancellationToken.None) : 
                    await _channelNotificationsService.OptInForChannelPushNotifications(message.Target, CancellationToken.None);
                if (!success)
                {
                    return;
                }
                // The flag is derived from the action, not from the service, so it is true for any
                // action other than OptOut.
                message.Target.HasEnabledPushNotifications = message.Action != ToggleChannelNotificationsAction.OptOut;
                _channelStore.Save(message.Target);
            });
        }
    }
}
