/*
 * Turns raw push payloads into Notification objects and routes them as broker messages. Live
 * notifications come from the push service's Received and Opened events. Payloads present at
 * launch go through OnAppStart for newContent or OnFeedPreloaded for newComment, so each type is
 * handled only once the app has reached that stage. An opened notification for the selected
 * account with a single item id becomes a NotificationOpenedMessage, and any other opened
 * notification becomes a request to switch account. Received notifications are forwarded only for
 * the selected account and dropped otherwise. Notifications without a ContentLibraryId are ignored
 * on every path.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.Annotations;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Events;
using PrivoDex.Core.Framework;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross;
using MvvmCross.Navigation;
using Newtonsoft.Json.Linq;

namespace PrivoDex.Core.Controllers
{
    [UsedImplicitly]
    public class PushNotificationController
    {
        static ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        /// <summary>
        /// Protected so that subclasses overriding the two virtual handlers can publish through the
        /// same broker.
        /// </summary>
        protected IMessageBroker MessageBroker { get; }

        readonly IAccountsModel _accountsModel;

        public PushNotificationController(IMessageBroker messageBroker, IPushNotificationService pushNotificationService, 
            IAccountsModel accountsModel)
        {
            MessageBroker = messageBroker;
            _accountsModel = accountsModel;
            pushNotificationService.NotificationReceived += PushNotificationService_NotificationReceived;
            pushNotificationService.NotificationOpened += PushNotificationService_NotificationOpened;
        }

        /// <summary>
        /// Triggered after core controller AppController finished its job. 
        /// Guarantees that all View Models are already cached and resumed
        /// Notification data is passed as Jobject parameter now
        /// </summary>
        public Task OnAppStart(JObject extras)
        {
            if (extras == null)
            {
                return Task.CompletedTask;
            }
            var notification = Notification.FromJObject(extras);
            if (notification?.NotificationType != "newContent")
            {
                return Task.CompletedTask;
            }
            Logger.Debug("OnAppStart notification handled in the core controller");
            return PushNotificationOpened(notification);
        }

        /// <summary>
        /// Counterpart of OnAppStart for newComment payloads, which are handled only after the feed
        /// has been preloaded. Null extras or any other type give a completed task.
        /// </summary>
        public Task OnFeedPreloaded(JObject extras)
        {
            if (extras == null)
            {
                return Task.CompletedTask;
            }
            var notification = Notification.FromJObject(extras);
            if (notification?.NotificationType != "newComment")
            {
                return Task.CompletedTask;
            }
            Logger.Debug("OnFeedPreloaded: notification handled in the core controller");
            return PushNotificationOpened(notification);
        }

        /// <summary>
        /// Example: a notification for the selected library with ItemIds of count 1 publishes
        /// NotificationOpenedMessage. With two ids, a null list or another library, it publishes
        /// SwitchAccountOnNotificationMessage instead.
        /// </summary>
        protected virtual Task PushNotificationOpened(Notification notification)
        {
            // The pattern match also handles a null notification and a null ContentLibraryId,
            // returning a completed task for both.
            if (!(notification?.ContentLibraryId is Guid contentLibraryId))
            {
                return Task.CompletedTask;
            }

            if (_accountsModel.SelectedAccount?.Id.Equals(contentLibraryId) == true
                && notification != null
                && notification.ItemIds?.Count == 1)
            {
                return MessageBroker.PublishAsync(new NotificationOpenedMessage(notification));
            }

            var message = new SwitchAccountOnNotificationMessage(NotificationAction.Opened, notification);
            return MessageBroker.PublishAsync(message);
        }

        /// <summary>
        /// Unlike the open path, a notification for another account is dropped here, and the number
        /// of item ids is not checked.
        /// </summary>
        protected virtual Task PushNotificationReceived(Notification notification)
        {
            if (!(notification?.ContentLibraryId is Guid contentLibraryId))
            {
                return Task.CompletedTask;
            }

            if (_accountsModel.SelectedAccount?.Id.Equals(contentLibraryId) == true) 
            {
                return MessageBroker.PublishAsync(new NotificationReceivedMessage(notification));
            }
            return Task.CompletedTask;
        }


        /// <summary>
        /// The returned task is not awaited, so publishing runs on without the event handler
        /// waiting for it.
        /// </summary>
        void PushNotificationService_NotificationOpened(object sender, PushNotificationServiceArgs e)
        {
            Logger.Debug("Push notification opened: handled in the core controller.");
            PushNotificationOpened(Notification.FromJObject(e.NotificationPayload));
        }

        void PushNotificationService_NotificationReceived(object sender, PushNotificationServiceArgs e)
        {
            Logger.Debug("Push notification received: handled in the core controller.");
            PushNotificationReceived(Notification.FromJObject(e.NotificationPayload));
        }
    }
}
