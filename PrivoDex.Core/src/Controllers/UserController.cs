/*
 * Keeps the user model, the persistent user store and the remote user service in step, and handles
 * account actions such as password changes and profile saves. All work is triggered through the
 * message broker. Fire-and-forget handlers cover single-user refresh and follow changes, while
 * responders return a result for list refresh, profile, admin, block, existence and delete
 * requests. Fetched users are upserted into the model first and written to the store only when the
 * model reports a change. List refreshes also remove local users that the service no longer
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross;

namespace PrivoDex.Core.Controllers
{
    internal class UserController : IUserController
    {
        private readonly IUserService _userService;
        private readonly IUserModel _userModel;
        private readonly IPersistentStore<User> _userStore;
        private readonly IAwsCognitoIdentityService _awsCognitoIdentityService;

        public UserController(
            IMessageBroker messageBroker,
            IUserService userService,
            IUserModel userModel,
            IPersistentStore<User> userStore,
            IAwsCognitoIdentityService awsCognitoIdentityService)
        {
            _userService = userService;
            _userModel = userModel;
            _userStore = userStore;
            _awsCognitoIdentityService = awsCognitoIdentityService;

            // Subscribe handlers return nothing to the sender. RegisterResponder handlers return a
            // value of the second type parameter to whoever sent the request.
            messageBroker.Subscribe<RefreshUserMessage>(RefreshUserMessageHandler);
            messageBroker.Subscribe<FollowUserMessage>(FollowUserMessageHandler);
            messageBroker.RegisterResponder<RefreshUserListMessage, bool>(RefreshUserListMessageHandler);
            messageBroker.RegisterResponder<ChangeCurrentUserPasswordMessage, UserPasswordChangeResponseType>(ChangeCurrentUserPasswordMessageHandler);
            messageBroker.RegisterResponder<SaveCurrentUserProfileMessage, bool>(SaveCurrentUserProfileMessageHandler);
            messageBroker.RegisterResponder<UpdateAdminSelectorUserMessage, bool>(UpdateAdminSelectorUserMessageHandler);
            messageBroker.RegisterResponder<BlockUserMessage, bool>(BlockUserMessageHandler);
            messageBroker.RegisterResponder<RefreshCurrentUserMessage, bool>(RefreshCurrentUserMessageHandler);
            messageBroker.RegisterResponder<CheckConfirmedUserExistsMessage, UserExists>(CheckConfirmedUserExistsMessageHandler);
            messageBroker.RegisterResponder<DeleteUserMessage, bool>(DeleteUserMessageHandler);
        }
        /// <summary>
        /// Returns whatever UpsertUsers yields for the restored set; nothing is written back to the
        /// store.
        /// </summary>
        public async Task<IEnumerable<User>> RestoreFromPersistentStore()
        {
            var restoredUsers = await _userStore.RestoreAll();
            return _userModel.UpsertUsers(restoredUsers);
        }

        private async Task<bool> UpdateAdminSelectorUserMessageHandler(UpdateAdminSelectorUserMessage message)
        {
            // Each user is updated on the service and then saved locally, one after another. An
            // exception from either call stops the loop, and users handled before it keep their
            // changes.
            foreach (var updatedUser in message.UpdatedAdminSelectorUsers)
            {
                updatedUser.User.IsAdmin = updatedUser.IsAdmin;
                await _userService.UpdateUser(updatedUser.User);
                await _userStore.Save(updatedUser.User);
            }

            // True means the loop finished, not that each service call reported success.
            return true;
        }

        private async Task<bool> RefreshCurrentUserMessageHandler(RefreshCurrentUserMessage message)
        {
            // In open access mode, the authenticated current user is fetched only when the message
            // forces it. Otherwise false tells the sender that nothing was refreshed.
            if (AppConfigManager.Current.IsOpenAccessMode && !message.ForceAuthenticatedRefresh)
            {
                return false;
            }

            await RefreshCurrentUser();

            return true;
        }

        private async void RefreshUserMessageHandler(RefreshUserMessage message)
        {
            // Open access mode uses a separate service call to fetch a single user.
            var user = AppConfigManager.Current.IsOpenAccessMode ?
                await _userService.GetOpenAccessUser(message.UserId, CancellationToken.None) :
                await _userService.GetUser(message.UserId, CancellationToken.None);
            AddOrUpdateUserInPersistentStore(user);
        }
        private async void FollowUserMessageHandler(FollowUserMessage message)
        {
            // Both follow and unfollow yield the updated user, which then goes through the same
            // upsert-and-save path as a refresh.
            var user =  message.Action == FollowUserAction.Follow ?
                await _userService.FollowUser(message.UserId, CancellationToken.None) :
                await _userService.UnfollowUser(message.UserId, CancellationToken.None);
            AddOrUpdateUserInPersistentStore(user);
        }

        private async Task<bool> RefreshUserListMessageHandler(RefreshUserListMessage message)
        {
            var users = await _userService.GetUsers(message.IsHighPriorityRefresh, CancellationToken.None);

            // A null result from the service leaves both the model and the store as they are.
            if (users == null) return false;

            // Only the users returned by UpsertUsers are saved, so users it does not return cause
            // no store write.
            var upsertUsers = _userModel.UpsertUsers(users).ToList();
            if (upsertUsers.Any())
            {
                await _userStore.Save(upsertUsers);
            }

            // Local users absent from the fetched list get removed. For example, a model holding
            // A, B and C with a response of A and C gives a removal list of B. ToList evaluates
            // the query before RemoveUsers changes the model's collection.
            var removalList = _userModel.Users.Where(user => users.All(u => !u.Id.Equals(user.Id))).ToList();
            if (!removalList.Any())
            {
                return true;
            }

            // The model is cleared first and the store after, the same order as the upsert above.
            _userModel.RemoveUsers(removalList);
            await _userStore.Remove(removalList);
            return true;
        }

        /// <summary>
        /// A null user returns early, leaving the model untouched. The store is written only when
        /// UpsertUser returns true.
        /// </summary>
        private async Task AddOrUpdateUserInPersistentStore(User user)
        {
            if (user is null)
            {
                return;
            }

            if (_userModel.UpsertUser(user))
            {
                await _userStore.Save(user);
            }
        }

        private async Task RefreshCurrentUser()
        {
            var currentUser = await _userService.GetCurrentUser();
            // Replaces the model's current user with the service result as it comes, with no store
            // write.
            _userModel.CurrentUser = currentUser;
        }

        private async Task<UserPasswordChangeResponseType> ChangeCurrentUserPasswordMessageHandler(ChangeCurrentUserPasswordMessage message)
        {
            // The stored session is passed to the Cognito password change along with both
            // passwords.
            var session = await AwsSessionSecureStorageHelper.GetSession();
            var changeResponse = await _awsCognitoIdentityService.ChangePassword(session, message.CurrentPassword, message.NewPassword);

            // Any status other than the two mapped here becomes Failed.
            switch (changeResponse.Status)
            {
                case AwsAuthenticaitonStatus.Success:
                    return UserPasswordChangeResponseType.Success;
                case AwsAuthenticaitonStatus.IncorrectCurrentPasswordError:
                    return UserPasswordChangeResponseType.IncorrectCurrentPassword;
                default:
                    return UserPasswordChangeResponseType.Failed;
            }
        }

        private async Task<bool> SaveCurrentUserProfileMessageHandler(SaveCurrentUserProfileMessage message)
        {
            // Name and description are saved first; if that fails, the avatar is never attempted.
            var nameAndDescriptionUpdated = await _userService.UpdateCurrentUserNameAndDescription(message.Name, message.Description);

            if (!nameAndDescriptionUpdated)
            {
                return false;
            }

            // The flag first means only that an avatar path was given. An empty path leaves it
            // false and skips the upload. A non-empty path replaces it with the inverse of the
            // upload result.
            var avatarUpdateFailed = !string.IsNullOrEmpty(message.AvatarPath);
            if (avatarUpdateFailed)
            {
                avatarUpdateFailed = !await SaveCurrentUserProfileAvatarHandler(message.AvatarPath);
            }

            // A failed avatar returns false even though the name and description are already saved
            // on the service, and the current user is not refreshed.
            if (avatarUpdateFailed)
            {
                return false;
            }

            // The refresh runs only after every requested change succeeded, so the model picks up
            // the saved profile.
            await RefreshCurrentUser();

            return true;
        }

        /// <summary>
        /// Upload and readiness are checked separately: a successful upload still returns false
        /// until the current user shows a profile picture URL.
        /// </summary>
        private async Task<bool> SaveCurrentUserProfileAvatarHandler(string avatarPath)
        {
            // upload avatar
            var avatarUploaded = await _userService.UpdateCurrentUserProfilePicture(avatarPath);

            if (!avatarUploaded)
            {
                return false;
            }

            // check the thumbnail is ready, timeout if no response after 1 minute
            var retryCount = 0;
            // Polls for at most 60 checks, with a one-second pause after each miss. If the picture
            // is ready on the third check, two delays run and retryCount ends at 3.
            var pictureReady = false;
            while (!pictureReady && retryCount < 60)
            {
                pictureReady = await IsCurrentUserProfilePictureSet();
                // Not ready yet, wait for a second
                if (!pictureReady)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                retryCount++;
            }
            // After 60 misses the upload counts as failed, and the local avatar file is kept.
            if (!pictureReady)
            {
                // timed out
                return false;
            }

            // The local file at avatarPath is deleted only once the picture is confirmed on the
            // service.
            Mvx.IoCProvider.Resolve<IPlatformServices>().FileLoader.DeleteFile(avatarPath);

            return true;
        }

        /// <summary>
        /// Passes straight through to the service with no cancellation. It touches neither the
        /// local model nor the store, as do the existence check and delete handlers below.
        /// </summary>
        private Task<bool> BlockUserMessageHandler(BlockUserMessage message)
        {
            return _userService.BlockUser(message.User, CancellationToken.None);
        }

        private Task<UserExists> CheckConfirmedUserExistsMessageHandler(CheckConfirmedUserExistsMessage message)
        {
            return _userService.CheckConfirmedUserExists(message.Email, CancellationToken.None);
        }

        private Task<bool> DeleteUserMessageHandler(DeleteUserMessage message)
        {
            return _userService.DeleteUser(message.UserId, CancellationToken.None);
        }

        /// <summary>
        /// A null current user and an empty ProfilePictureUrl both count as not set.
        /// </summary>
        private async Task<bool> IsCurrentUserProfilePictureSet()
        {
            var currentUser = await _userService.GetCurrentUser();            
            return !string.IsNullOrEmpty(currentUser?.ProfilePictureUrl);
        }
    }
}
