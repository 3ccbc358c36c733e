/*
 * Lets an admin choose which users hold admin rights. Each user is wrapped with its current admin
 * flag, the wrappers are shown grouped by first letter and narrowed by a debounced search, and
 * toggles reach the message broker only when Done runs. Prepare must run before Initialize or
 * ViewDestroy, since it creates the filtered collection they use. Every change in that collection
 * regroups the list on a background thread.
 */
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrivoDex.Core.ViewModels
{
    public class AccountSettingsAdminUserSelectorViewModel : MvxViewModel
    {
        private readonly IUserModel _userModel;
        private readonly IMessageBroker _messageBroker;
        private readonly IPlatformServices _platformServices;

        private SynchronizedFilterAndSortCollection<AdminSelectorUser> _adminSelectorUsers;
        private string _searchQuery;
        private string _previousSearchQuery;

        private readonly IMvxNavigationService _navigationService;

        public AccountSettingsAdminUserSelectorViewModel(
            IMvxNavigationService navigationService,
            IPlatformServices platformServices,
            IUserModel userModel,
            IMessageBroker messageBroker)
        {
            _userModel = userModel;
            _messageBroker = messageBroker;
            _platformServices = platformServices;
            _navigationService = navigationService;

            GroupedUsers = new MvxObservableCollection<ItemsGroup>();
        }

        public override void Prepare()
        {
            // Wrappers are made once here from the users present now, each copying the user's
            // IsAdmin flag at this moment, so later changes to the user list do not add or remove
            // wrappers.
            var syncAdminSelectorUsers = new SynchronizedObservableCollection<AdminSelectorUser>(
                new object(),
                _userModel.Users.Select(u => new AdminSelectorUser(u, u.IsAdmin)).ToList()
                );

            _adminSelectorUsers = new SynchronizedFilterAndSortCollection<AdminSelectorUser>(syncAdminSelectorUsers);

            _adminSelectorUsers.CollectionChanged += AdminSelectedUsers_CollectionChanged;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            // Matches the subscription in Prepare, so a closed screen stops regrouping.
            _adminSelectorUsers.CollectionChanged -= AdminSelectedUsers_CollectionChanged;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            await InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                GroupUsers();

                var refreshRequest = new RefreshUserListMessage(true);
                _messageBroker.SendRequest<RefreshUserListMessage, bool>(refreshRequest);
            });
        }

        public MvxObservableCollection<ItemsGroup> GroupedUsers { get; }

        public ICommand ToggleAdminUserCommand
        {
            get => new MvxAsyncCommand<AdminSelectorUser>(ToggleAdminUserCommand_Handler);
        }

        public string SearchQuery
        {
            get => _searchQuery;

            set
            {
                // Setting the same text again neither raises a change nor schedules a filter run.
                if (_searchQuery == value)
                {
                    return;
                }

                _searchQuery = value;
                RaisePropertyChanged(nameof(SearchQuery));

                UpdateUserFilter();
            }
        }

        public ICommand DoneCommand
        {
            get => new MvxAsyncCommand(DoneCommand_Handler);
        }

        public ICommand DismissViewCommand
        {
            get => new MvxAsyncCommand(DismissViewCommand_Handler);
        }

        /// <summary>
        /// Only wrappers marked IsUpdated are sent, nothing is sent when there are none, and the
        /// view closes after the update request completes. A user toggled twice is still sent, with
        /// IsAdmin back at its first value.
        /// </summary>
        protected async Task<bool> DoneCommand_Handler()
        {
            // commit updates here
            var updatedAdminSelectorUsers = _adminSelectorUsers
                .Where(u => u.IsUpdated).ToList();

            if (updatedAdminSelectorUsers.Any())
            {
                var updateRequest = new UpdateAdminSelectorUserMessage(updatedAdminSelectorUsers);
                await _messageBroker.SendRequest<UpdateAdminSelectorUserMessage, bool>(updateRequest);
            }

            return await _navigationService.Close(this);
        }

        /// <summary>
        /// Closes without sending any update, so toggles made on this screen are not passed on.
        /// </summary>
        private Task<bool> DismissViewCommand_Handler()
        {
            return _navigationService.Close(this);
        }

        /// <summary>
        /// Groups the collection's current items by the upper-cased first letter of the user name
        /// and orders members by name and groups by title: adam, Bob and alice give A [adam, alice]
        /// and B [Bob]. Each name needs at least one character for Substring(0, 1). The UI list is
        /// replaced only when the groups differ, and the completed task lets this synchronous work
        /// be passed to InvokeOnBackgroundThreadAsync.
        /// </summary>
        protected Task GroupUsers()
        {
            var source = _adminSelectorUsers
                .ToList()
                .GroupBy((AdminSelectorUser x) => x.User.Name.Substring(0, 1).ToUpper(), (string alphabet, IEnumerable<AdminSelectorUser> subList) =>
                 {
                     var itemGroup = new ItemsGroup(alphabet);
                     var safeSubList = subList.OrderBy(x => x.User.Name).ToList();
                     itemGroup.AddRange(safeSubList);

                     return itemGroup;
                 })
                .OrderBy(x => x.Title)
                .ToList();

            if (GroupedUsers.SequenceEqual(source, new GroupedUsersEqualityComparer()))
            {
                // No change in our collection. Don't update
            }
            else
            {
                GroupedUsers.ReplaceWith(source);
                RaisePropertyChanged(nameof(GroupedUsers));
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Groups match when titles are equal and members match in order by their own Equals; the
        /// hash uses only the title, 0 for a null group or title.
        /// </summary>
        private class GroupedUsersEqualityComparer : IEqualityComparer<ItemsGroup>
        {
            public bool Equals(ItemsGroup x, ItemsGroup y)
            {
                var result =
                    x.Title == y.Title && x.ToArray().SequenceEqual(y.ToArray());

                return result;
            }

            public int GetHashCode(ItemsGroup obj)
            {
                return obj?.Title?.GetHashCode() ?? 0;
            }
        }

        private void AdminSelectedUsers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(GroupUsers);
        }

        /// <summary>
        /// Each call waits 500 ms and then reads the current SearchQuery, so fast typing leaves
        /// several pending runs that see the same final text; the first applies it and records it
        /// in _previousSearchQuery, and the rest return early.
        /// </summary>
        private void UpdateUserFilter()
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(
                async () =>
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(500));

                    if (_previousSearchQuery == SearchQuery)
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(SearchQuery))
                    {
                        _previousSearchQuery = SearchQuery;
                        _adminSelectorUsers.Filter = null;
                    }
                    else
                    {
                        _previousSearchQuery = SearchQuery;
                        // The query is lower-cased and split on spaces, and a user is kept when
                        // the name contains any word: "jo sm" keeps both John and Smith. The
                        // lambda reads SearchQuery each time it runs.
                        _adminSelectorUsers.Filter = (AdminSelectorUser user) =>
                           SearchQuery.ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                            .Any(user.User.Name.ToLower().Contains);
                    }

                    _adminSelectorUsers.Refresh();
                });
        }

        /// <summary>
        /// The signed-in user cannot change their own admin flag; an alert is shown and nothing is
        /// marked.
        /// </summary>
        private Task ToggleAdminUserCommand_Handler(AdminSelectorUser adminSelectorUser)
        {
            if (adminSelectorUser.User.Id == _userModel.CurrentUser.Id)
            {
                return _platformServices.DialogProvider.DisplayAlert(
                    LocalizationResources.AccountSettingsMenuItemTitle,
                    LocalizationResources.AccountSettingsAlertCannotChangeCurrentUser,
                    LocalizationResources.DialogButtonOk);
            }

            // The mark lets DoneCommand_Handler pick this wrapper up; the user model itself is not
            // touched here.
            adminSelectorUser.IsUpdated = true;
            adminSelectorUser.IsAdmin = !adminSelectorUser.IsAdmin;

            return Task.CompletedTask;
        }
    }
}
