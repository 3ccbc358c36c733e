/*
 * Reacts to push-notification messages by loading the channel feed item they point to and, when
 * the notification was opened, showing that item's detail page. Both handlers move to a background
 * thread, read only the channel id and the first item id, wait for the app controller to start,
 * and then fetch the item with a 10-second timeout. If the channel is already in the channel model
 * the item is fetched directly, otherwise the channel's items are refreshed. The open path may
 * first try without signing in in open-access mode, asks for authentication when that is refused
 * or when the mode is off, and then looks the item up in the feed model before publishing a
 * content-load message and navigating. Failures are logged and tracked, not rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using PrivoDex.Core.ApiLib.Exceptions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Annotations;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Framework.PresentationBundles;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;

namespace PrivoDex.Core.Controllers
{
    [UsedImplicitly]
    public class NotificationActionController : AbstractAppControllerMonitor
    {
        static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
        static readonly ITrackEventManager EventTracker = Mvx.IoCProvider.Resolve<ITrackEventManager>();
        readonly IChannelFeedModel _channelFeedModel;
        readonly IChannelFeedController _channelFeedController;
        readonly IAuthenticationService _authenticationService;
        readonly IChannelModel _channelModel;
        readonly IMvxNavigationService _navigationService;
        readonly IMessageBroker _messageBroker;

        public NotificationActionController(
            IChannelFeedModel channelFeedModel,
            IChannelFeedController channelFeedController,
            OpenDetailPageCommand openDetailPageCommand,
            IAuthenticationService authenticationService,
            IAppController appController,
            IChannelModel channelModel,
            IMvxNavigationService navigationService,
            IMessageBroker messageBroker
            ) : base(appController)
        {
            _channelFeedModel = channelFeedModel;
            _channelFeedController = channelFeedController;
            _authenticationService = authenticationService;
            _channelModel = channelModel;
            _messageBroker = messageBroker;
            _navigationService = navigationService;
            _messageBroker.Subscribe<NotificationOpenedMessage>(OpenNotificationHandler);
            _messageBroker.Subscribe<NotificationReceivedMessage>(ReceivedNotificationHandler);
        }

        /// <summary>
        /// Prefetches the item for a received, unopened notification so that it is already in the
        /// feed model if the user opens it later.
        /// </summary>
        void ReceivedNotificationHandler(NotificationReceivedMessage message)
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {

                EventTracker.TrackPushNotificationActionEvent("Push notification received.");
                Logger.Debug("Push notification received.");
                if (!message.Notification.ChannelId.HasValue)
                {
                    EventTracker.TrackPushNotificationActionEvent("ChannelId not present.");
                    return;
                }
                var channelId = message.Notification.ChannelId.Value;
                // Only the first item id is used; any further ids in the notification are ignored.
                var channelFeedItemId = message.Notification.ItemIds[0];

                EventTracker.TrackPushNotificationActionEvent("Waiting for AppController to start.");
                Logger.Debug("Waiting for AppController to start.");
                // Waits for the app controller to start before the channel model is read, so the
                // known-channel check below runs after start-up.
                await WaitAppControllerStarted();
                EventTracker.TrackPushNotificationActionEvent("AppController started.");
                Logger.Debug("AppController started.");
                var operationTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                try
                {
                    // A channel that is already known gets a single-item fetch, and an unknown one
                    // gets a refresh by id. The same choice is made in OpenNotificationHandler.
                    if (_channelModel.Channels.Any(c => c.Id == channelId))
                    {
                        await _channelFeedController.FetchItemById(channelId, channelFeedItemId, true, operationTimeout.Token);
                    }
                    else
                    {
                        await _channelFeedController.RefreshItemsById(channelId, channelFeedItemId, true, operationTimeout.Token);
                    }
                }
                catch (Exception ex)
                {
                    EventTracker.TrackPushNotificationActionEvent("NotificationActionController.ReceivedNotificationHandler:  unable to download related content item " + ex.Message);
                }
            });
        }

        void OpenNotificationHandler(NotificationOpenedMessage message)
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                try
                {
                    EventTracker.TrackPushNotificationActionEvent("Open detail page requested by push notification.");
                    Logger.Debug("Open detail page requested by push notification.");
                    if (!message.Notification.ChannelId.HasValue)
                    {
                        EventTracker.TrackPushNotificationActionEvent("ChannelId not present.");
                        return;
                    }
                    var channelId = message.Notification.ChannelId.Value;
                    var channelFeedItemId = message.Notification.ItemIds[0];

                    EventTracker.TrackPushNotificationActionEvent("Waiting for AppController to start.");
                    Logger.Debug("Waiting for AppController to start.");
                    await WaitAppControllerStarted();
                    EventTracker.TrackPushNotificationActionEvent("AppController started.");
                    Logger.Debug("AppController started.");
                    var operationTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                    // In open-access mode the item is first requested without signing in; the
                    // secure path below runs only if this is turned off or refused.
                    var isOpenAccessContent = AppConfigManager.Current.IsOpenAccessMode;
                    //we need to know if the channel exists already to know how to retrieve the content item
                    var existingChannel = _channelModel.Channels.Any(c => c.Id == channelId);
                    if (isOpenAccessContent)
                    {
                        try
                        {
                            if (existingChannel)
                            {
                                await _channelFeedController.FetchItemById(channelId, channelFeedItemId, true, operationTimeout.Token);
                            }
                            else
                            {
                                await _channelFeedController.RefreshItemsById(channelId, channelFeedItemId, true, operationTimeout.Token);
                            }
                        }
                        catch (HttpUnauthorizedRequestException)
                        {
                            EventTracker.TrackPushNotificationActionEvent("Switching into secure mode.");
                            isOpenAccessContent = false;
                        }
                        catch (Exception ex)
                        {
                            EventTracker.TrackPushNotificationActionEvent($"Exception fetching Open Access Content (existingChannel: {existingChannel}) - {ex}");
                            EventTracker.TrackHandledExceptionEvent(ex);
                        }
                    }
                    if (!isOpenAccessContent)
                    {
                        // A new token is filled in by the authentication service. Only the Granted
                        // state lets the fetch go ahead.
                        var dummyToken = new AuthenticationToken();
                        await _authenticationService.GetAuthenticationToken(dummyToken);
                        if (dummyToken.State != AuthenticationTokenState.Granted)
                        {
                            EventTracker.TrackPushNotificationActionEvent("User abandoned authentication. Requested item cannot be open.");
                            Logger.Debug("User abandoned authentication. Requested item cannot be open.");
                            return;
                        }
                        // A new 10-second budget starts after authentication, because the sign-in
                        // step may have used up the first token's time.
                        operationTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                        if (existingChannel)
                        {
                            await _channelFeedController.FetchItemById(channelId, channelFeedItemId, true, operationTimeout.Token);
                        }
                        else
                        {
                            await _channelFeedController.RefreshItemsById(channelId, channelFeedItemId, true, operationTimeout.Token);
                        }
                    }
                    // The fetch methods return nothing that is used here, so the item is read back
                    // from the feed model by channel id and item id.
                    var item = _channelFeedModel.FindChannelFeedItem(i => i.ChannelId.Equals(channelId) && i.Id.Equals(channelFeedItemId));
                    if (item == null)
                    {
                        EventTracker.TrackPushNotificationActionEvent("Requested item was not found.");
                        Logger.Debug("Requested item was not found.");
                        return;
                    }
                    // Content loading is published and awaited before the detail page is navigated
                    // to.
                    await _messageBroker.PublishAsync(new LoadChannelFeedItemContentMessage(item));
                    // PopDuplicatesPresentationBundle is passed with the item as the navigation
                    // parameter.
                    await _navigationService.Navigate<ChannelFeedItemDetailViewModel, ChannelFeedItem>(item, new PopDuplicatesPresentationBundle());
                    EventTracker.TrackPushNotificationActionEvent("Requested item presented to user.");
                }
                catch (OperationCanceledException ex)
                {
                    EventTracker.TrackPushNotificationActionEvent($"Operation cancelled. Requested item cannot be open - {ex}");
                    EventTracker.TrackHandledExceptionEvent(ex);
                    Logger.Debug("Operation cancelled. Requested item cannot be open.");
                }
                catch (Exception ex)
                {
                    EventTracker.TrackPushNotificationActionEvent($"Requested item cannot be open due to error - {ex}");
                    EventTracker.TrackHandledExceptionEvent(ex);
                    Logger.Debug($"Requested item cannot be open due to error: {ex.Message}.");
                }
            });
        }
    }
}
