/*
 * Shows the users from the user model that the current user follows, as a live list sorted by
 * name. The constructor wraps userModel.Users in a synchronized filter-and-sort collection and
 * listens to its changes, so the empty-list flag is announced again whenever that collection
 * changes. Refreshing goes through the message broker in two ways. Pull-to-refresh toggles
 * IsRefreshingUsers around the awaited request. Each appearance of the view sends the same request
 * without awaiting it or touching the flag. ViewDestroy removes the change handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class FollowedUsersViewModel : MvxViewModel
    {
        private readonly IMessageBroker _messageBroker;
        private readonly IMvxNavigationService _navigationService;
        private readonly OpenUserFeedPageCommandFactory _openUserFeedPageCommandFactory;

        private bool _isRefreshingUsers;

        public FollowedUsersViewModel(
            IUserModel userModel,
            IMessageBroker messageBroker,
            IMvxNavigationService navigationService, 
            OpenUserFeedPageCommandFactory openUserFeedPageCommandFactory)
        {
            _messageBroker = messageBroker;
            _navigationService = navigationService;
            _openUserFeedPageCommandFactory = openUserFeedPageCommandFactory;

            // Only users whose IsFollowedByMe is true pass the filter, and UserNameComparer orders
            // them; IsFollowedByMe is also the one property name handed to the collection along
            // with the source.
            FollowedUsers = new SynchronizedFilterAndSortCollection<User>(userModel.Users, new List<string> { nameof(User.IsFollowedByMe) })
            {
                Filter = user => user.IsFollowedByMe,
                IsSorted = true,
                Comparer = new UserNameComparer()
            };

            FollowedUsers.CollectionChanged += FollowedUsers_CollectionChanged;
        }

        public SynchronizedFilterAndSortCollection<User> FollowedUsers { get; }
        /// <summary>
        /// Computed on each read, so bindings only learn of a new value through the notification
        /// raised in FollowedUsers_CollectionChanged.
        /// </summary>
        public bool ShowEmptyListMessage => !FollowedUsers.Any();

        public bool IsRefreshingUsers
        {
            get => _isRefreshingUsers;
            set
            {
                // Skipping equal values keeps bindings from getting a change notification when the
                // refresh state has not changed.
                if (_isRefreshingUsers == value)
                {
                    return;
                }

                _isRefreshingUsers = value;
                RaisePropertyChanged(nameof(IsRefreshingUsers));
            }
        }

        /// <summary>
        /// A new command is built on each read of this property; the work runs on a background
        /// thread, and the flag is cleared only after the broker's reply has been awaited.
        /// </summary>
        public IMvxCommand RefreshUsersCommand => new MvxCommand(() =>
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                IsRefreshingUsers = true;
                await _messageBroker.SendRequest<RefreshUserListMessage, bool>(new RefreshUserListMessage(false));
                IsRefreshingUsers = false;
            }));

        public IMvxCommand SelectUserCommand => new MvxCommand<User>(user =>
        {
            var bundle = new MvxBundle();
            bundle.Data.Add("PresentationAttributeOverride", nameof(FollowedUsersViewModel));
            _openUserFeedPageCommandFactory.Create(bundle).Execute(user.Id);
        });

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
                _messageBroker.SendRequest<RefreshUserListMessage, bool>(new RefreshUserListMessage(false)));
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            FollowedUsers.CollectionChanged -= FollowedUsers_CollectionChanged;
        }

        private void FollowedUsers_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ShowEmptyListMessage));
        }
    }
}
