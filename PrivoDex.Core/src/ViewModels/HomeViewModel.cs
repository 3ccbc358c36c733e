/*
 * Drives a channel's promoted feed page. Prepare copies the channel, filter, item limit,
 * empty-list message, title and card size from HomeViewModelParams into the base feed view model.
 * The scheduled refresh controller runs while the view is visible: ViewAppearing starts it and
 * ViewDisappearing stops it, and its start and finish events drive IsRefreshingFeed. Property
 * changes on the user and channel models are raised again as this view model's permission
 * properties. Posting and channel management both use the channel stored in Prepare, and
 * ViewDestroy detaches every event handler the constructor added.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Managers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PrivoDex.Core.ViewModels
{
    public class HomeViewModel : BasePromotedFeedViewModel<HomeViewModelParams>
    {
        private readonly IScheduledRefreshController _scheduledRefreshController;
        private readonly IPlatformServices _platformServices;
        private readonly IUserModel _userModel;
        private readonly IMessageBroker _messageBroker;
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly IMvxNavigationService _navigationService;
        private bool _isRefreshingFeed;
        private bool _isChannelView;
        private Channel _currentChannel;
        private IChannelModel _channelModel;

        public HomeViewModel(
            IUserModel userModel,
            ICommentsModel commentsModel,
            IChannelFeedModel channelFeedModel,
            IScheduledRefreshController scheduledRefreshController,
            INetworkStatusController networkStatusController,
            OpenDetailPageCommand openDetailPageCommand,
            IPlatformServices platformServices,
            IMessageBroker messageBroker,
            IMvxNavigationService navigationService, 
            IChannelModel channelModel) : base(commentsModel,
            channelFeedModel,
            networkStatusController,
            openDetailPageCommand)
        {
            _navigationService = navigationService;
            _channelFeedModel = channelFeedModel;
            _userModel = userModel;
            _platformServices = platformServices;
            _messageBroker = messageBroker;

            _scheduledRefreshController = scheduledRefreshController;
            _scheduledRefreshController.RefreshStarted += ScheduledRefreshController_RefreshStarted;
            _scheduledRefreshController.RefreshFinished +=
                ScheduledRefreshController_RefreshFinished;
            _channelModel = channelModel;
            _userModel.PropertyChanged += UserModel_PropertyChanged;
            _channelModel.PropertyChanged += ChannelModel_PropertyChanged;
        }

        public bool IsRefreshingFeed
        {
            get => _isRefreshingFeed;
            private set
            {
                if (_isRefreshingFeed == value)
                {
                    return;
                }

                _isRefreshingFeed = value;
                RaisePropertyChanged(nameof(IsRefreshingFeed));
            }
        }

        public bool ShouldShowFeedPreloader { get; private set; }
        /// <summary>
        /// False whenever no channel was given; otherwise the channel object's own flag decides,
        /// with no admin check.
        /// </summary>
        public bool UserCanPublish => _currentChannel != null && _currentChannel.UserCanPublish;

        /// <summary>
        /// Only asks the controller to refresh; IsRefreshingFeed changes through the RefreshStarted
        /// and RefreshFinished handlers, not here.
        /// </summary>
        public ICommand RefreshFeedCommand => new MvxCommand(() => _scheduledRefreshController.Refresh());

        public ICommand DoPostCommand => new MvxCommand(CreateNewPost_Handler);

        // Admins manage the channel whose feed this is; not offered for feeds with no channel.
        public bool IsChannelManagementEnabled => _currentChannel != null && _userModel.IsCurrentUserAdmin;

        public ICommand OpenChannelManagementCommand => new MvxAsyncCommand(OpenChannelManagementCommand_Handler);

        public override void Prepare(HomeViewModelParams parameter)
        {
            // Prepare has to run before the commands are used, because posting and channel
            // management read the _currentChannel set here.
            CanShowPromotedItem = parameter.CanShowPromotedItem;
            _currentChannel = parameter.CurrentChannel;
            SetFilter(parameter.Filter);

            LimitItems = parameter.ChannelFeedItemListLimit;
            EmptyListHeaderMessage = parameter.EmptyChannelFeedItemListMessage;
            Title = parameter.Title;
            FeedCardSize = parameter.FeedCardSize;
            _isChannelView = true;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Starting here and stopping in ViewDisappearing limits scheduled refreshes to the
            // time the page is on screen.
            _scheduledRefreshController.Start();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            _scheduledRefreshController.Stop();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            // Event subscriptions keep this view model reachable from the controller and models,
            // so each handler the constructor added is removed here.
            _scheduledRefreshController.RefreshStarted -= ScheduledRefreshController_RefreshStarted;
            _scheduledRefreshController.RefreshFinished -=
                ScheduledRefreshController_RefreshFinished;
            _userModel.PropertyChanged -= UserModel_PropertyChanged;
            _channelModel.PropertyChanged -= ChannelModel_PropertyChanged;
        }

        private void ScheduledRefreshController_RefreshFinished(object sender, EventArgs e)
        {
            IsRefreshingFeed = false;
        }

        private void ScheduledRefreshController_RefreshStarted(object sender, EventArgs e)
        {
            IsRefreshingFeed = true;
        }

        private void UserModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An admin change raises IsChannelManagementEnabled, which reads IsCurrentUserAdmin,
            // and raises UserCanPublish as well.
            if (e.PropertyName.Equals(nameof(IUserModel.IsCurrentUserAdmin)))
            {
                RaisePropertyChanged(nameof(UserCanPublish));
                RaisePropertyChanged(nameof(IsChannelManagementEnabled));
            }
        }

        private void ChannelModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches a property named UserCanPublish raised by the channel model and forwards it
            // as this view model's property of the same name.
            if (e.PropertyName.Equals(nameof(UserCanPublish)))
            {
                RaisePropertyChanged(nameof(UserCanPublish));
            }
        }

        private async Task OpenChannelManagementCommand_Handler()
        {
            // The sheet offers a cancel button, no destructive button (the null) and one option,
            // the edit-channel title.
            var selectedOption = await _platformServices.DialogProvider.DisplayActionSheet(
                LocalizationResources.ChannelManagementOptionsTitle,
                LocalizationResources.DialogButtonCancel,
                null,
                LocalizationResources.StartEditChannelButtonTitle);

            // The chosen option comes back as its title text, so comparing it with the localized
            // string detects the edit choice; cancel or any other reply does nothing.
            if (selectedOption == LocalizationResources.StartEditChannelButtonTitle)
            {
                var parameter = new AdminChannelSettingsViewModelParameter(_currentChannel.Id);
                await _navigationService.Navigate<AdminChannelSettingsViewModel, AdminChannelSettingsViewModelParameter>(parameter);
            }
        }

        private void CreateNewPost_Handler()
        {
            // The post screen receives the current channel and an empty callback.
            var parameter =
                new SimplePostViewModelParameter(_currentChannel, () => { });
            // Navigation is wrapped in OpenAccessAwareCommand along with the sign-in prompt text
            // and run at once, instead of navigating directly.
            var action = new OpenAccessAwareCommand(LocalizationResources.SignInToPostDialogMessage,
                () => _navigationService.Navigate<SimplePostViewModel, SimplePostViewModelParameter>(parameter));
            action.Execute();
        }
    }
}
