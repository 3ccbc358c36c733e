/*
 * Shows the feed items written by one user, identified by the Guid passed at navigation. The
 * shared channel feed is wrapped in a sorted, capped collection that starts out hiding every item.
 * Prepare either finds the user, filters the feed to that author and refreshes it, or asks for the
 * user to be loaded and waits through UserAwaiter, then calls Prepare again. Follow, block and
 * refresh requests go through the message broker on background threads. ViewDisappearing cancels a
 * pending wait, and ViewDestroy removes the event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Constants;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Framework.PresentationHints;
using PrivoDex.Core.LoggingLib;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PrivoDex.Core.ViewModels
{
    //Using Guid as a nav argument to allow for user navigating to preffered user profile
    public class UserFeedViewModel : BaseFeedViewModel<Guid>, IUserFeedProfileViewModel
    {
        private readonly IMessageBroker _messageBroker;
        private readonly IUserModel _userModel;
        private readonly CancellationTokenSource _userAwaiterCancellationTokenSource;
        private readonly IScheduledRefreshController _scheduledRefreshController;
        private readonly IMvxNavigationService _navigationService;
        private User _selectedUser;
        private bool _isRefreshingUserFeed;

        public UserFeedViewModel(
            IUserModel userModel,
            IChannelFeedModel channelFeedModel,
            IMessageBroker messageBroker,
           IMvxNavigationService navigationService,
            IScheduledRefreshController scheduledRefreshController,
            INetworkStatusController networkStatusController,
            OpenDetailPageCommand openDetailPageCommand) : base(networkStatusController,openDetailPageCommand)
        {
            _userModel = userModel;
            _messageBroker = messageBroker;
            _navigationService = navigationService;
            _scheduledRefreshController = scheduledRefreshController;
            // Cancelled in ViewDisappearing to end a pending user wait, and disposed in
            // ViewDestroy.
            _userAwaiterCancellationTokenSource = new CancellationTokenSource();
            // AuthorUserId is the property the author filter set in Prepare reads.
            List<string> propertyNamesToBeCachedByThisCollection = new List<string>
            { nameof(ChannelFeedItem.UpdatedDate), nameof(ChannelFeedItem.AuthorUserId)};

            // The always-false filter hides every item until Prepare sets the author filter, so no
            // other author's items show meanwhile. The item cap comes from the static config,
            // which requires AppConfigManager to be initialized.
            FeedItems = new SynchronizedFilterAndSortCollection<ChannelFeedItem>(channelFeedModel.FeedItems, propertyNamesToBeCachedByThisCollection)
            {
                Comparer = new FeedItemComparer(),
                IsSorted = true,
                SortDescending = true,
                LimitItems = AppConfigManager.Current.StaticConfig.FeedItemLimit,
                Filter = (item => false)
            };

            _userModel.PropertyChanged += UserModel_PropertyChanged;
        }

        #region ViewModel Overrides
        public override void Prepare(Guid parameter)
        {
            var user = _userModel.GetUser(parameter);
            if (user != null)
            {
                SelectedUser = user;
                FeedItems.Filter = (item => item.AuthorUserId.Equals(user.Id));
                Title = user.Name;
                // Starts a background refresh that Prepare does not wait for.
                RefreshUserFeedCommandHandler();

            }
            else
            {
                // The wait starts without being awaited. When the user appears, it calls Prepare
                // with the same id, which then takes the branch above. The RefreshUserMessage
                // published next asks for that user to be loaded.
                WaitUserAppearanceAsync(parameter, _userAwaiterCancellationTokenSource.Token);
                _messageBroker.PublishAsync(new RefreshUserMessage(parameter));
            }
        }
        #endregion

        #region User Feed Presentation

        public User SelectedUser
        {
            get { return _selectedUser; }
            private set
            {
                if (_selectedUser == value) return;

                // Moves the PropertyChanged handler from the old user to the new one, so only the
                // shown user's IsDeleted changes reach CanFollowUser.
                if (_selectedUser != null)
                    _selectedUser.PropertyChanged -= SelectedUser_PropertyChanged;

                _selectedUser = value;

                if (_selectedUser != null)
                    _selectedUser.PropertyChanged += SelectedUser_PropertyChanged;

                RaisePropertyChanged(nameof(SelectedUser));
                // Both commands are rebuilt on each read, so raising their names makes bindings
                // fetch commands whose CanExecute reflects the new user.
                RaisePropertyChanged(nameof(ToggleFollowUserCommand));
                RaisePropertyChanged(nameof(OpenUserActonsPageCommand));
                RaisePropertyChanged(nameof(CanFollowUser));
            }
        }

        public bool IsRefreshingUserFeed
        {
            get => _isRefreshingUserFeed;
            set
            {
                if (_isRefreshingUserFeed == value) return;
                _isRefreshingUserFeed = value;
                RaisePropertyChanged(nameof(IsRefreshingUserFeed));
            }
        }

        /// <summary>
        /// IsRefreshingUserFeed stays true only while the awaited feed request runs.
        /// </summary>
        public IMvxAsyncCommand RefreshUserFeedCommand => new MvxAsyncCommand(async () => {
            IsRefreshingUserFeed = true; 
            await RefreshUserFeedCommandHandler();
            IsRefreshingUserFeed = false;
        });

        public SynchronizedFilterAndSortCollection<ChannelFeedItem> FeedItems { get; }

        public IMvxCommand ToggleFollowUserCommand => new MvxCommand(ToggleFollowUserCommandHandler, () => SelectedUser != null);

        public bool CanFollowUser
        {
            get
            {
                // True only if following is enabled remotely, both users are known, they differ,
                // and the selected user is not deleted. On the current user's own profile, this
                // returns false.
                if (IsFollowingEnabled && _userModel.CurrentUser != null && SelectedUser != null)
                {
                    var currentUserIsSelectedUser = _userModel.CurrentUser.Id.Equals(SelectedUser.Id);
                    if (!currentUserIsSelectedUser)
                        return !SelectedUser.IsDeleted;
                }

                return false;
            }
        }

        /// <summary>
        /// RemoteConfig throws if the remote config has not been fetched.
        /// </summary>
        public bool IsFollowingEnabled => AppConfigManager.Current.RemoteConfig.IsFollowingEnabled;

        public IMvxAsyncCommand OpenUserActonsPageCommand => new MvxAsyncCommand(async () =>
        {
            // Awaits the bool returned by UserActionsViewModel. True means the user was blocked,
            // which forces a scheduled refresh and pops the tab to its root. The command cannot
            // run on the current user's own profile or before both users are known.
            var userBlocked = await _navigationService.Navigate<UserActionsViewModel, User, bool>(SelectedUser);
            if (!userBlocked) return;
            _scheduledRefreshController.ForceRefresh();
            _navigationService.ChangePresentation(new TabPopToRootPresentationHint());

        }, () => SelectedUser != null && _userModel.CurrentUser != null && !Equals(SelectedUser.Id, _userModel.CurrentUser.Id));

        
        #endregion

        #region Lifecycle
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            // Cancelling makes a pending UserAwaiter end with TaskCanceledException, which
            // WaitUserAppearanceAsync swallows.
            _userAwaiterCancellationTokenSource.Cancel();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            _userModel.PropertyChanged -= UserModel_PropertyChanged;
            if (SelectedUser != null)
                SelectedUser.PropertyChanged -= SelectedUser_PropertyChanged;

            _userAwaiterCancellationTokenSource.Dispose();
        }
        #endregion

        private Task RefreshUserFeedCommandHandler()
        {
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                // Does nothing without a selected user. The current-user and user refreshes are
                // not awaited, so the returned task tracks only the feed request.
                if (SelectedUser == null) return;
                _messageBroker.SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage(false));
                _messageBroker.PublishAsync(new RefreshUserMessage(SelectedUser));
                await _messageBroker.SendRequest<RefreshUserFeedMessage, bool>(new RefreshUserFeedMessage(SelectedUser));
            });
        }

        private void ToggleFollowUserCommandHandler()
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
            {
                // The direction is chosen from IsFollowedByMe when the command runs, and the
                // message is built before wrapping, so a later change to that flag does not alter
                // it.
                var action = SelectedUser.IsFollowedByMe ? FollowUserAction.Unfollow : FollowUserAction.Follow;
                var message = new FollowUserMessage(action, SelectedUser);

                var connectivityAwareActionMessage = new ConnectivityAwareActionMessage(() =>
                {
                    _messageBroker.PublishAsync(message);
                });
                _ = _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareActionMessage);
            });
        }

        #region Events
        private void UserModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // CurrentUser affects both the follow check and whether the actions command may run.
            if (e.PropertyName.Equals(nameof(IUserModel.CurrentUser)))
            {
                RaisePropertyChanged(nameof(CanFollowUser));
                RaisePropertyChanged(nameof(OpenUserActonsPageCommand));
            }
        }

        private void SelectedUser_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Of the selected user's properties, only IsDeleted changes CanFollowUser.
            if (e.PropertyName.Equals(nameof(User.IsDeleted)))
                RaisePropertyChanged(nameof(CanFollowUser));
        }
        #endregion

        #region Wait for User async await helper
        private async Task WaitUserAppearanceAsync(Guid userId, CancellationToken cancellationToken)
        {
            // Disposing the awaiter unsubscribes from Users.CollectionChanged whether the wait
            // succeeds or is cancelled.
            using (var userAwaiter = new UserAwaiter(userId, _userModel, cancellationToken))
            {
                try
                {
                    var user = await userAwaiter.Wait();
                    // Re-entering Prepare with the found id takes the found-user branch.
                    Prepare(user.Id);
                }
                catch (TaskCanceledException)
                {

                }
            }
        }

        /// <summary>
        /// Helps to wait for User object to appear in model
        /// </summary>
        private class UserAwaiter : IDisposable
        {
            private readonly IUserModel _userModel;
            private readonly TaskCompletionSource<User> _taskCompletionSource;
            private readonly CancellationToken _cancellationToken;
            private readonly Guid _userId;
            /// <summary>
            /// Set only when Wait has to subscribe. Disposing the default registration does
            /// nothing.
            /// </summary>
            private CancellationTokenRegistration _cancellationRegistration;
            /// <summary>
            /// Makes Dispose run its unsubscription at most once.
            /// </summary>
            private bool _disposed;

            public UserAwaiter(Guid userId, IUserModel userModel, CancellationToken cancellationToken)
            {
                _userId = userId;
                _userModel = userModel;
                _cancellationToken = cancellationToken;
                _taskCompletionSource = new TaskCompletionSource<User>();
            }

            public void Dispose()
            {
                if (_disposed) return;
                _disposed = true;

                _userModel.Users.CollectionChanged -= Users_CollectionChanged;
                _cancellationRegistration.Dispose();
            }

            public Task<User> Wait()
            {
                // Checks the model first, so an already loaded user completes at once without
                // subscribing.
                var user = _userModel.GetUser(_userId);
                if (user != null)
                {
                    return Task.FromResult(user);
                }

                _userModel.Users.CollectionChanged += Users_CollectionChanged;
                // Cancelling the token completes the task as cancelled, so awaiting it throws
                // TaskCanceledException.
                _cancellationRegistration = _cancellationToken.Register(() => _taskCompletionSource.TrySetCanceled());
                return _taskCompletionSource.Task;
            }

            private void Users_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // Every collection change re-checks the model. The Try calls make changes after
                // completion harmless.
                if (_cancellationToken.IsCancellationRequested)
                {
                    _taskCompletionSource.TrySetCanceled();
                    return;
                }

                var user = _userModel.GetUser(_userId);
                if (user != null)
                {
                    _taskCompletionSource.TrySetResult(user);
                }
            }
        }
        #endregion
    }
}
