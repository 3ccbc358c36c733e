/*
 * Answers admin channel requests from the message broker: create, load settings, update, delete,
 * refresh and reorder. The admin channel model holds the local channel list, which is kept in step
 * with the admin channel feed service. Create and load-settings first refresh the whole list and
 * return null if that fails. Most handlers log exceptions and report failure as null or false. The
 * delete handler has no catch, so its exceptions reach the requester.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;

namespace PrivoDex.Core.Controllers
{
    public class AdminChannelFeedController
    {
        private readonly IMessageBroker _messageBroker;
        private readonly IAdminChannelFeedService _adminChannelFeedService;
        private readonly IAdminChannelModel _adminChannelModel;
        private readonly ITrackEventManager _trackEventManager;
        private readonly ILogger _logger;
        private readonly IUserModel _userModel;

        public AdminChannelFeedController(
            IMessageBroker messageBroker,
            IAdminChannelFeedService adminChannelFeedService,
            IAdminChannelModel adminChannelModel,
            ITrackEventManager trackEventManager,
            ILogManager logManager,
            IUserModel userModel)
        {
            _messageBroker = messageBroker;
            _adminChannelFeedService = adminChannelFeedService;
            _adminChannelModel = adminChannelModel;
            _trackEventManager = trackEventManager;
            _logger = logManager.GetLog();
            _userModel = userModel;

            _messageBroker.RegisterResponder<AdminCreateChannelMessage, AdminChannel>(AdminCreateChannelMessage_Handler);
            _messageBroker.RegisterResponder<AdminLoadChannelSettingsMessage, AdminChannel>(AdminLoadChannelSettingsMessage_Handler);
            _messageBroker.RegisterResponder<AdminUpdateChannelMessage, bool>(AdminUpdateChannelMessage_Handler);
            _messageBroker.RegisterResponder<AdminDeleteChannelMessage, bool>(AdminDeleteChannelMessage_Handler);
            _messageBroker.RegisterResponder<AdminRefreshChannelsMessage, bool>(AdminRefreshChannelsMessage_Handler);
            _messageBroker.RegisterResponder<AdminReorderChannelsMessage, bool>(AdminReorderChannelsMessage_Handler);
        }

        private async Task<AdminChannel> AdminCreateChannelMessage_Handler(AdminCreateChannelMessage message)
        {
            // Refreshing first means the order index below is computed from the service's current
            // list, not a stale local copy.
            if (!await RefreshChannels(CancellationToken.None))
            {
                return null;
            }

            try
            {
                // The new channel gets the next order index under its parent.
                var orderIndex = _adminChannelModel.GetNextOrderIndex(message.ParentChannelId);
                var channel = await _adminChannelFeedService.CreateChannel(
                    message.ParentChannelId,
                    message.ChannelIconRemoteResourceId,
                    message.ChannelName,
                    orderIndex,
                    CancellationToken.None);
                // A null result from the service is not stored and reaches the requester as null.
                if (channel is object)
                {
                    _adminChannelModel.UpsertChannel(channel);
                }
                return channel;
            }
            catch (Exception e)
            {
                _logger.Debug(e.Message);
                _trackEventManager.TrackHandledExceptionEvent(e);
                return null;
            }
        }

        private async Task<AdminChannel> AdminLoadChannelSettingsMessage_Handler(AdminLoadChannelSettingsMessage message)
        {
            if (!await RefreshChannels(CancellationToken.None))
            {
                return null;
            }
            try
            {
                // Permissions are loaded into a clone, not into the model's own channel.
                // FetchChannelPermissions handles its own errors, so the clone comes back even if
                // the permissions could not be loaded.
                var channel = _adminChannelModel.CloneChannelForEditing(message.ChannelId);
                await FetchChannelPermissions(channel, CancellationToken.None);
                return channel;
            }
            catch (Exception e)
            {
                _logger.Debug(e.Message);
                _trackEventManager.TrackHandledExceptionEvent(e);
                return null;
            }
        }

        private async Task<bool> AdminUpdateChannelMessage_Handler(AdminUpdateChannelMessage message)
        {
            try
            {
                // If the channel update returns null, the permissions are never sent and false is
                // returned.
                var result = await _adminChannelFeedService.UpdateChannel(message.Channel, CancellationToken.None);

                if (result is object)
                {
                    _adminChannelModel.UpsertChannel(result);
                }
                else
                {
                    return false;
                }

                // Entries where the user owns the channel are left out of the permissions sent.
                var updateChannelPermissionsResult = await _adminChannelFeedService.UpdateChannelPermissions(
                    message.Channel,
                    message.Channel.Permissions.Where(p => !p.UserIsChannelOwner),
                    CancellationToken.None);

                if (!updateChannelPermissionsResult)
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.Debug(e.Message);
                _trackEventManager.TrackHandledExceptionEvent(e);
                return false;
            }
        }

        private async Task<bool> AdminDeleteChannelMessage_Handler(AdminDeleteChannelMessage message)
        {
            var channel = _adminChannelModel.FindChannel(message.ChannelId);
            var result = await _adminChannelFeedService.DeleteChannel(channel, CancellationToken.None);
            if (result)
            {
                // The model changes only when the service reports success.
                _adminChannelModel.RemoveChannel(channel);
            }
            return result;
        }

        private Task<bool> AdminRefreshChannelsMessage_Handler(AdminRefreshChannelsMessage message)
        {
            return RefreshChannels(CancellationToken.None);
        }

        /// <summary>
        /// Each channel is updated on its own. A failure on one channel does not stop the others,
        /// and the result is true only if every update succeeded.
        /// </summary>
        private async Task<bool> AdminReorderChannelsMessage_Handler(AdminReorderChannelsMessage message)
        {
            var success = true;

            foreach (var channel in message.Channels)
            {
                try
                {
                    var result = await _adminChannelFeedService.UpdateChannel(channel, CancellationToken.None);

                    if (result is object)
                    {
                        // The model gets the channel as it was sent, not the object the service
                        // returned.
                        _adminChannelModel.UpsertChannel(channel);
                    }
                    else
                    {
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    _logger.Debug(e.Message);
                    _trackEventManager.TrackHandledExceptionEvent(e);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Example: model {1, 2}, service {2, 3}: channels 2 and 3 are upserted and channel 1 is
        /// removed. Any exception is logged and returns false, leaving the model unchanged.
        /// </summary>
        private async Task<bool> RefreshChannels(CancellationToken cancellationToken)
        {
            try
            {
                var channels = await _adminChannelFeedService.GetAllChannels(cancellationToken);

                // The removal list is built from the service's list before the upsert. ToList
                // fixes it before the model is changed.
                var removedChannels = _adminChannelModel.Channels.Where(channel => channels.All(c => c.Id != channel.Id)).ToList();

                _adminChannelModel.UpsertChannels(channels);
                _adminChannelModel.RemoveChannels(removedChannels);

                return true;
            }
            catch (Exception e)
            {
                _logger.Debug(e.Message);
                _trackEventManager.TrackHandledExceptionEvent(e);
                return false;
            }
        }

        private async Task FetchChannelPermissions(AdminChannel channel, CancellationToken cancellationToken)
        {
            if (channel == null)
            {
                return;
            }

            var refreshUserList = new RefreshUserListMessage(true);
            // Users are refreshed so permissions can be matched against current users. A failed
            // refresh is only logged, and the permissions are then fetched against whatever users
            // the model already holds.
            if (!await _messageBroker.SendRequest<RefreshUserListMessage, bool>(refreshUserList))
            {
                _logger.Debug("Unable to refresh the list of users to get channel permissions");
                _trackEventManager.TrackDebugEvent("Unable to refresh the list of users to get channel permissions");
            }

            try
            {
                var permissions = await _adminChannelFeedService.GetChannelPermissions(channel, _userModel.Users.ToList(), cancellationToken);
                channel.Permissions.ReplaceWith(permissions);
            }
            catch(Exception e)
            {
                _logger.Debug(e.Message);
                _trackEventManager.TrackHandledExceptionEvent(e);
            }
        }
    }
}
