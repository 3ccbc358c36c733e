using System.Collections.Generic;
using PrivoDex.Core.ValueObjects;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Models;
using PrivoDex.Core.Services;
using System.Linq;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using System.Collections.Specialized;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Notifications manager view model.
    /// </summary>
    /// <seealso cref="BaseNetworkStatusMonitoringViewModel" />
    public class NotificationsManagerViewModel : BaseNetworkStatusMonitoringViewModel
	{
		private readonly IMessageBroker _messageBroker;
		private readonly IChannelModel _channelModel;
		private readonly IPushNotificationService _pushNotificationService;
		private IReadOnlyList<Channel> _channels = new List<Channel>();
		private bool _refreshingChannels;
		private bool _muteAllNotifications;

		/// <summary>
		/// Initializes a new instance of the <see cref="NotificationsManagerViewModel" /> class.
		/// </summary>
		public NotificationsManagerViewModel(IMessageBroker messageBroker,
		                                     IChannelModel channelModel,
		                                     IPushNotificationService pushNotificationsService,
		                                     INetworkStatusController networkStatusController)
			: base(networkStatusController)
		{
			_messageBroker = messageBroker;
			_channelModel = channelModel;
			_pushNotificationService = pushNotificationsService;
			_channelModel.Channels.CollectionChanged += Channels_CollectionChanged;
		}

		/// <summary>
		/// Gets or sets the channels.
		/// </summary>
		/// <value>The channels.</value>
		public IReadOnlyList<Channel> Channels
		{
			get => _channels;
			private set
			{
				if (_channels == value)
				{
					return;
				}
				_channels = value;
				RaisePropertyChanged(() => Channels);
				RaisePropertyChanged(() => ShowEmptyListMessage);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance should show empty list message.
		/// </summary>
		/// <value><c>true</c> if this instance should show empty list message; otherwise, <c>false</c>.</value>
		public bool ShowEmptyListMessage => !Channels.Any();

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="NotificationsManagerViewModel" /> is refreshing channels.
        /// </summary>
        /// <value><c>true</c> if refreshing channels; otherwise, <c>false</c>.</value>
        public bool RefreshingChannels
		{
			get => _refreshingChannels;
			private set
			{
				if (_refreshingChannels == value)
				{
					return;
				}
				_refreshingChannels = value;
				RaisePropertyChanged(() => RefreshingChannels);
			}
		}

        /// <summary>
        /// Gets the refresh cannels command.
        /// </summary>
        /// <value>The refresh cannels command.</value>
        public IMvxCommand RefreshCannelsCommand
		=> new MvxAsyncCommand(RefreshChannelsCommandHandler);

		/// <summary>
		/// Gets the toggle channel notifications command.
		/// </summary>
		/// <value>The toggle channel notifications command.</value>
		public IMvxCommand ToggleChannelNotificationsCommand
		=> new MvxCommand<Channel>(channel =>
		{
			if (MuteAllNotifications) return;
			var notificationsAction = channel.HasEnabledPushNotifications ? ToggleChannelNotificationsAction.Disable : ToggleChannelNotificationsAction.Enable;
			var toggleNotificationsMessage = new ToggleChannelNotificationsMessage(channel, notificationsAction);
			var connectivityAwareActionMessage = new ConnectivityAwareActionMessage(() =>
			{
				_messageBroker.PublishAsync(toggleNotificationsMessage);
			}, true);
			_messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareActionMessage);
		});

		/// <summary>
		/// Gets or sets the mute all notifications.
		/// </summary>
		/// <value>The mute all notifications.</value>
		public bool MuteAllNotifications
		{
			get => _muteAllNotifications;
			set
			{
				if (_muteAllNotifications == value) { return; }
				_muteAllNotifications = value;
				RaisePropertyChanged(() => MuteAllNotifications);
			}
		}

        /// <summary>
        /// Gets the mute all notifications command.
        /// </summary>
        /// <value>The mute all notifications command.</value>
        public IMvxCommand MuteAllNotificationsCommand
		=> new MvxAsyncCommand(UpdateAppNotificationsSettings);

        /// <inheritdoc />
        public override async Task Initialize()
		{
			await base.Initialize();
			UpdatePublishChannelsList();
			var isOn = await _pushNotificationService.CheckPushNotificationsEnabled();
			MuteAllNotifications = !isOn;
		}

        /// <inheritdoc />
        public override void ViewAppeared()
		{
			base.ViewAppeared();
			RefreshChannelsCommandHandler();
		}

        /// <inheritdoc />
        public override void ViewDestroy(bool viewFinishing = true)
		{
			base.ViewDestroy(viewFinishing);
			_channelModel.Channels.CollectionChanged -= Channels_CollectionChanged;
		}

		private void Channels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdatePublishChannelsList();
		}

		private void UpdatePublishChannelsList()
		{
			InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
			{
				var sorted = new List<Channel>();
				var topLevelChannels = _channelModel.GetTopLevelChannels().OrderBy(channel => channel.Name).ToList();
                foreach (var topLevelChannel in topLevelChannels)
                {
                    var subchannels = _channelModel.GetSubChannels(topLevelChannel).OrderBy(channel => channel.Name).ToList();
                    sorted.Add(topLevelChannel);
                    sorted.AddRange(subchannels);
				}
				if (sorted.SequenceEqual(Channels)) { return; }
				Channels = sorted;
			});
		}

		private Task RefreshChannelsCommandHandler()
		=> InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
		{
			RefreshingChannels = true;
			await _messageBroker.SendRequest<RefreshChannelListMessage, bool>(new RefreshChannelListMessage());
			RefreshingChannels = false;
		});

		private async Task UpdateAppNotificationsSettings()
		{
			if (MuteAllNotifications)
			{
				await _pushNotificationService.EnablePushNotifications();
			}
			else
			{
				await _pushNotificationService.DisablePushNotifications();
			}
			var isOn = await _pushNotificationService.CheckPushNotificationsEnabled();
			MuteAllNotifications = !isOn;
		}
	}
}
