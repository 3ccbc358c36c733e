/*
 * Lists the channels at one level of a channel tree: the top-level channels when no channel is
 * passed in, or the direct children of the channel given to Prepare. Prepare stores that parent
 * channel, and Initialize reads it to set the filter on Channels. Channels is a sorted, filtered
 * view over the channel model's shared collection. Tapping a channel routes by its state: in edit
 * mode it opens the admin settings page; otherwise it opens the channel's link, a nested channel
 * list, or the channel's feed, and asks for a content refresh. Admins get an action sheet for
 * adding, posting, editing and reordering. Edit mode is turned off whenever the view appears or
 * disappears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// The Channel type argument is the navigation parameter that Prepare(Channel) receives.
    /// </summary>
    public class ChannelsViewModel : BaseNetworkStatusMonitoringViewModel<Channel>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMessageBroker _messageBroker;
        private readonly IAnalyticsController _analyticsController;
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly ICommand _selectFeedItemCommand;
        private readonly IUserModel _userModel;
        private readonly IPlatformServices _platformServices;
        private readonly ITrackEventManager _trackEventManager;

        /// <summary>
        /// Backing field for IsRefreshingChannels. It is true only while RefreshChannelsCommand is
        /// waiting on its refresh request.
        /// </summary>
        private bool _isRefreshingChannels;
        private bool _isChannelEditModeEnabled;
        /// <summary>
        /// Null means this instance shows top-level channels. It is set only by Prepare and is read
        /// by the filter, the admin menu and the post-completion callback.
        /// </summary>
        private Channel _parentChannel;

        public ChannelsViewModel(IMessageBroker messageBroker,
            IChannelModel channelModel, IChannelFeedModel channelFeedModel,
            IMvxNavigationService navigationService,
            IAnalyticsController analyticsController,
            OpenDetailPageCommand openDetailPageCommand,
            IUserModel userModel,
            IPlatformServices platformServices,
            ITrackEventManager trackEventManager,
            INetworkStatusController networkStatusController) : base(networkStatusController)
        {
            _messageBroker = messageBroker;
            _navigationService = navigationService;
            _analyticsController = analyticsController;
            _channelFeedModel = channelFeedModel;
            _selectFeedItemCommand = openDetailPageCommand;
            _userModel = userModel;
            _platformServices = platformServices;
            _trackEventManager = trackEventManager;

            // IsChannelManagementEnabled has no state of its own, so the admin flag's change
            // events are forwarded as change notifications for it.
            _userModel.PropertyChanged += UserModel_PropertyChanged;

            var sortingKeys = new List<string> { "OrderIndex" };

            // The shared channel collection is wrapped rather than copied, with "OrderIndex" as
            // the sorting key and an ordered-object comparer. Which channels show is decided
            // later, in Initialize.
            Channels = new SynchronizedFilterAndSortCollection<Channel>(channelModel.Channels, sortingKeys)
            {
                Comparer = new OrderedObjectComparer<Channel>(),
                IsSorted = true
            };
        }

        public string Title { get; private set; }

        public SynchronizedFilterAndSortCollection<Channel> Channels { get; }

        public IMvxAsyncCommand RefreshChannelsCommand => new MvxAsyncCommand(async () =>
        {
            // The flag is raised before the request and lowered only after the awaited background
            // send returns, so a bound refresh indicator spans the whole round trip.
            IsRefreshingChannels = true;

            await InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                return _messageBroker.SendRequest<RefreshChannelListMessage, bool>(new RefreshChannelListMessage());
            });

            IsRefreshingChannels = false;
        });

        public IMvxAsyncCommand OpenNotificationsCommand => new MvxAsyncCommand(async () =>
        {
            // The notification centre reuses the feed page. There is no channel, and the item
            // filter keeps only items published with a notification.
            var parameters = new HomeViewModelParams(null, "Notification Centre", item => item.PublishedWithNotification, false);

            await _navigationService.Navigate<HomeViewModel, HomeViewModelParams>(parameters);
        });

        public bool IsRefreshingChannels
        {
            get => _isRefreshingChannels;
            private set
            {
                // The equality guard stops property-changed events when the value does not change,
                // for example when ViewAppearing sets false while edit mode is already off.
                if (_isRefreshingChannels == value) return;

                _isRefreshingChannels = value;

                RaisePropertyChanged();
            }
        }

        public IMvxCommand SelectChannelCommand => new MvxAsyncCommand<Channel>(SelectChannelCommand_Handler);

        /// <summary>
        /// This value is refreshed by UserModel_PropertyChanged when the user model reports an
        /// IsCurrentUserAdmin change.
        /// </summary>
        public bool IsChannelManagementEnabled => _userModel.IsCurrentUserAdmin;

        public bool IsChannelEditModeEnabled
        {
            get => _isChannelEditModeEnabled;
            private set
            {
                if (_isChannelEditModeEnabled == value) return;

                _isChannelEditModeEnabled = value;

                RaisePropertyChanged();
            }
        }

        public ICommand OpenChannelManagementCommand => new MvxAsyncCommand(OpenChannelManagementCommand_Handler);

        public ICommand ExitChannelEditingModeCommand => new MvxAsyncCommand(ExitChannelEditingModeCommand_Handler);

        /// <summary>
        /// This is true exactly when Prepare received null, including through the parameterless
        /// Prepare.
        /// </summary>
        public bool IsTopLevelChannelView => _parentChannel == null;

        /// <summary>
        /// Title is taken from the parent channel's Name, so it stays null for the top-level view.
        /// </summary>
        public override void Prepare(Channel parameter)
        {
            _parentChannel = parameter;

            Title = parameter?.Name;
        }

        public override void Prepare()
        {
            Prepare(null);
        }

        /// <summary>
        /// This must run after Prepare, because the filter depends on _parentChannel. For example,
        /// with a parent whose Id is 7, only channels whose ParentChannelId equals 7 are shown. At
        /// the top level, only channels without a parent are shown.
        /// </summary>
        public override Task Initialize()
        {
            if (_parentChannel == null)
            {
                Channels.Filter = channel => !channel.HasParent;
            }
            else
            {
                Channels.Filter = channel => channel.ParentChannelId.Equals(_parentChannel.Id);
            }

            return base.Initialize();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Leaving and re-entering the view always ends edit mode, so the view never reappears
            // still in edit mode.
            IsChannelEditModeEnabled = false;
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            IsChannelEditModeEnabled = false;
        }

        private void UserModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IUserModel.IsCurrentUserAdmin)))
            {
                RaisePropertyChanged(nameof(IsChannelManagementEnabled));
            }
        }

        private async Task OpenChannelManagementCommand_Handler()
        {
            _trackEventManager.TrackUserEvent("Started Channel Management Options");

            // The "new post" entry stays null, and is passed to the sheet as null, unless this is
            // a nested view and Channels is empty.
            string showPostButton = null;

            if (_parentChannel != null && Channels.Count == 0)
            {
                showPostButton = LocalizationResources.NewPostButtonTitle;
            }

            // The fourth option shows the finish-editing or start-editing title according to the
            // current mode. The same menu therefore toggles edit mode.
            var selectedOption = await _platformServices.DialogProvider.DisplayActionSheet(
                LocalizationResources.ChannelManagementOptionsTitle,
                LocalizationResources.DialogButtonCancel,
                null,
                showPostButton,
                LocalizationResources.AddChannelButtonTitle,
                IsChannelEditModeEnabled
                    ? LocalizationResources.FinishEditChannelButtonTitle
                    : LocalizationResources.StartEditChannelButtonTitle,
                LocalizationResources.ReorderChannelsButtonTitle);

            // The sheet returns the chosen button's text, so each branch compares it with the same
            // localized title that was passed to the sheet.
            if (selectedOption == LocalizationResources.AddChannelButtonTitle)
            {
                await _navigationService.Navigate<AdminCreateChannelViewModel, Channel>(_parentChannel);
            }
            else if (selectedOption == LocalizationResources.NewPostButtonTitle)
            {
                // PostContentComplete_Handler is handed to the post page as its completion
                // callback.
                var parameter = new SimplePostViewModelParameter(_parentChannel, PostContentComplete_Handler);
                // The navigation to the post page is wrapped in an OpenAccessAwareCommand, with
                // the sign-in-to-post message, and executed at once.
                var openAccessAwareCommand = new OpenAccessAwareCommand(LocalizationResources.SignInToPostDialogMessage, () =>
                {
                    _navigationService.Navigate<SimplePostViewModel, SimplePostViewModelParameter>(parameter);
                });

                openAccessAwareCommand.Execute();
            }
            else if (selectedOption == LocalizationResources.StartEditChannelButtonTitle)
            {
                // In a nested view whose parent has no sub-channels, an alert naming the parent
                // replaces entering edit mode. At the top level, edit mode is always entered.
                if (_parentChannel != null && !_parentChannel.HasSubChannels)
                {
                    await _platformServices.DialogProvider.DisplayAlert(null, LocalizationResources.AdminChannelEditModeOnEmptyChannelDialogTitle.Replace("{0}", _parentChannel.Name),
                        LocalizationResources.DialogButtonOk);
                }
                else
                {
                    IsChannelEditModeEnabled = true;
                }
            }
            else if (selectedOption == LocalizationResources.FinishEditChannelButtonTitle)
            {
                IsChannelEditModeEnabled = false;
            }
            else if (selectedOption == LocalizationResources.ReorderChannelsButtonTitle)
            {
                // The same empty-parent check as for editing guards the reorder page.
                if (_parentChannel != null && !_parentChannel.HasSubChannels)
                {
                    await _platformServices.DialogProvider.DisplayAlert(null, LocalizationResources.AdminChannelReorderOnEmptyChannelDialogTitle.Replace("{0}", _parentChannel.Name),
                        LocalizationResources.DialogButtonOk);
                }
                else
                {
                    var parameter = new AdminChannelReorderViewModelParameter(_parentChannel);
                    await _navigationService.Navigate<AdminChannelReorderViewModel, AdminChannelReorderViewModelParameter>(parameter);
                }
            }
        }

        /// <summary>
        /// This is reached only through the "new post" option, which is offered only when
        /// _parentChannel is set, so the parent's Name and Id are available here. The callback
        /// closes this list, then opens the parent channel's feed, filtered to its items and using
        /// the remote-config card size.
        /// </summary>
        private async void PostContentComplete_Handler()
        {
            await _navigationService.Close(this);

            var feedCardSize = AppConfigManager.Current.RemoteConfig.FeedCardSize;
            var parameters = new HomeViewModelParams(_parentChannel, _parentChannel.Name, item => item.ChannelId == _parentChannel.Id, true, 0, null, feedCardSize);

            await _navigationService.Navigate<HomeViewModel, HomeViewModelParams>(parameters);
        }

        /// <summary>
        /// This handler is synchronous, but it returns a completed task so it fits MvxAsyncCommand.
        /// </summary>
        private Task ExitChannelEditingModeCommand_Handler()
        {
            IsChannelEditModeEnabled = false;

            return Task.CompletedTask;
        }

        /// <summary>
        /// The checks run in a fixed order. Edit mode comes first, so in edit mode a tap opens
        /// settings and records no analytics. A hyperlink comes next and returns before any content
        /// refresh is requested.
        /// </summary>
        private async Task SelectChannelCommand_Handler(Channel channel)
        {
            if (IsChannelEditModeEnabled)
            {
                var parameter = new AdminChannelSettingsViewModelParameter(channel.Id);

                await _navigationService.Navigate<AdminChannelSettingsViewModel, AdminChannelSettingsViewModelParameter>(parameter);

                // Edit mode is turned off only after navigation to the settings page has been
                // awaited.
                IsChannelEditModeEnabled = false;

                return;
            }

            _analyticsController.RecordChannelClick(channel, DateTime.UtcNow);

            if (!string.IsNullOrEmpty(channel.HyperlinkUrl))
            {
                var platformServices = Mvx.IoCProvider.Resolve<IPlatformServices>();

                platformServices.OpenLink(channel.HyperlinkUrl, new BrowserOptions());

                return;
            }
            else if (channel.HasSubChannels || !channel.HasPublishedContent)
            {
                _navigationService.Navigate<ChannelsViewModel, Channel>(channel);

                await InvocationHelper.InvokeOnBackgroundThreadAsync(() => _messageBroker.SendRequest<RefreshChannelListMessage, bool>(new RefreshChannelListMessage()));
            }
            else
            {
                var feedCardSize = AppConfigManager.Current.RemoteConfig.FeedCardSize;
                // Otherwise the feed page opens, filtered to items whose ChannelId matches the
                // tapped channel.
                var parameters = new HomeViewModelParams(channel, channel.Name, item => item.ChannelId == channel.Id, true, 0, null, feedCardSize);

                _navigationService.Navigate<HomeViewModel, HomeViewModelParams>(parameters);
            }

            // Both the nested-list branch and the feed branch end here, with a content-refresh
            // request for the tapped channel.
            InvocationHelper.InvokeOnBackgroundThreadAsync(() => _messageBroker.SendRequest<RefreshChannelContentMessage, bool>(new RefreshChannelContentMessage(channel)));
        }
    }
}
