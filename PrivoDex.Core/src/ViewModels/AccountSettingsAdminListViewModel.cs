/*
 * Shows the account's admin users as a live filtered and sorted view over the user model's list,
 * and opens the admin selector screen on command. Initialize asks for a fresh user list, then sets
 * the IsAdmin filter and name ordering on a background thread.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrivoDex.Core.ViewModels
{
    public class AccountSettingsAdminListViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private readonly IMessageBroker _messageBroker;
        private readonly IMvxNavigationService _navigationService;

        public AccountSettingsAdminListViewModel(
           INetworkStatusController networkStatusController,
           IUserModel userModel,
           IMessageBroker messageBroker,
           IMvxNavigationService navigationService)
           : base(networkStatusController)
        {
            _messageBroker = messageBroker;
            _navigationService = navigationService;

            // Built directly over userModel.Users, the list that the refresh request in Initialize
            // asks to be reloaded.
            AdminUsers = new SynchronizedFilterAndSortCollection<User>(userModel.Users, new List<string> { nameof(User.IsAdmin) });
        }

        public SynchronizedFilterAndSortCollection<User> AdminUsers { get; private set; }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The request is not awaited, so the filter and ordering below are set while the
            // reload may still be running.
            var refreshRequest = new RefreshUserListMessage(true);
            _messageBroker.SendRequest<RefreshUserListMessage, bool>(refreshRequest);

            await InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                AdminUsers.Filter = (User u) => u.IsAdmin;
                AdminUsers.IsSorted = true;
                AdminUsers.Comparer = new AdminUserNameEqualityComparer();
            });
        }

        public ICommand SelectAdminUsersCommand
        {
            // Each read builds a new command, and running it starts navigation without waiting for
            // it to finish.
            get => new MvxCommand(() => _navigationService.Navigate<AccountSettingsAdminUserSelectorViewModel>());
        }

        /// <summary>
        /// Orders by Name with the culture-sensitive string.Compare, so "adam" comes before "Bob"
        /// and a null name comes before any other.
        /// </summary>
        private class AdminUserNameEqualityComparer : IComparer<User>
        {
            public int Compare(User x, User y)
            {
                return string.Compare(x.Name, y.Name);
            }

            public int GetHashCode(AdminChannelPermission obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
