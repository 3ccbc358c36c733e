/*
 * Shows actions for one user, receiving a User and returning a bool to the caller. Blocking first
 * asks for confirmation. It then sends a block request, wrapped in a connectivity-aware message,
 * from a background thread, and closes with true only if that request succeeds. CloseCommand
 * closes with false.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Framework;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.LoggingLib;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PrivoDex.Core.ViewModels
{
    public class UserActionsViewModel : BaseNetworkStatusMonitoringViewModel<User, bool>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IPlatformServices _platformServices;
        private readonly IMessageBroker _messageBroker;
        private User _selectedUser;

        public UserActionsViewModel(
            IMvxNavigationService navigationService,
            IPlatformServices platformServices,
            IMessageBroker messageBroker,
            INetworkStatusController networkStatusController) : base(networkStatusController)
        {
            _navigationService = navigationService;
            _platformServices = platformServices;
            _messageBroker = messageBroker;
        }

        public override void Prepare(User parameter)
        {
            // Sets the field directly, so no change notification is raised while preparing.
            _selectedUser = parameter;
        }

        public User SelectedUser
        {
            get { return _selectedUser; }
            private set
            {
                if (_selectedUser == value) return;
                _selectedUser = value;
                RaisePropertyChanged(nameof(SelectedUser));
            }
        }

        /// <summary>
        /// A false result tells the caller that nothing was blocked; UserFeedViewModel's actions
        /// command refreshes and pops only on true.
        /// </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => _navigationService.Close(this, false));
        public IMvxAsyncCommand BlockUserCommand => new MvxAsyncCommand(BlockUserCommandAction);

        private async Task BlockUserCommandAction()
        {

            // "{0}" in the localized title is replaced with the selected user's name.
            var userResponse = await _platformServices.DialogProvider.DisplayAlert(
                LocalizationResources.BlockUserDialogTitle.Replace("{0}", SelectedUser.Name),
                LocalizationResources.BlockUserDialogMessage,
                LocalizationResources.DialogButtonYes, LocalizationResources.DialogButtonNo);

            // Answering No returns without closing the view.
            if(!userResponse) return;
            
            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                // The block request is passed as an action inside ConnectivityAwareActionMessage,
                // and that message's handler decides when the action runs.
                var connectivityAwareActionMessage = new ConnectivityAwareActionMessage(async () =>
                {
                    var blockUserMessage = new BlockUserMessage(SelectedUser);
                    var result = await _messageBroker.SendRequest<BlockUserMessage, bool>(blockUserMessage);
                    if (!result) return;
                    // Closes with true only on success; a failed request leaves the view open.
                    _navigationService.Close(this, true);

                });
                // Sent unawaited, so the background lambda ends as soon as the message is handed
                // over.
                _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareActionMessage);
            });
        }

    }
}
