/*
 * Shows the current user's profile and offers commands to open the profile editor, open password
 * change, and delete the account. Profile follows the user model: it is set at construction, then
 * replaced whenever the model reports a CurrentUser change. Prepare sends a refresh request, and
 * any new user arrives through that change event. All three commands can run only while Profile is
 * non-null, and a Profile change re-raises the command properties so bindings get new instances.
 * The model subscription is dropped when the view is finishing.
 */
using PrivoDex.Core.ValueObjects;
using PrivoDex.Core.Models;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.ComponentModel;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// My user profile view model.
    /// </summary>
    /// <seealso cref="BaseNetworkStatusMonitoringViewModel" />
    public class MyUserProfileViewModel : BaseNetworkStatusMonitoringViewModel
	{
		private readonly IUserModel _userModel;
		private readonly IMessageBroker _messageBroker;
		private readonly IMvxNavigationService _navigationService;
		private readonly IPlatformServices _platformServices;
		/// <summary>
		/// While this is null, every command is disabled.
		/// </summary>
		private User _profile;

		/// <summary>
		/// Initializes a new instance of the <see cref="MyUserProfileViewModel" /> class.
		/// </summary>
		/// <param name="userModel">User model.</param>
		/// <param name="messageBroker">Message broker.</param>
		/// <param name="navigationService">Navigation service.</param>
		public MyUserProfileViewModel(IUserModel userModel,
		                              IMessageBroker messageBroker,
		                              IMvxNavigationService navigationService,
		                              INetworkStatusController networkStatusController,
		                              IPlatformServices platformServices)
			: base(networkStatusController)
		{
			_userModel = userModel;
			_messageBroker = messageBroker;
			_navigationService = navigationService;
			// The model keeps a reference to this view model through this handler until
			// ViewDestroy removes it.
			_userModel.PropertyChanged += UserModel_PropertyChanged;
			_platformServices = platformServices;
			Profile = _userModel.CurrentUser;
		}

        /// <summary>
        /// Read from the remote config on each get, with no change notification, so bindings see a
        /// new value only when they read the property again.
        /// </summary>
        public bool IsFollowingEnabled
            => AppConfigManager.Current.RemoteConfig.IsFollowingEnabled;

		/// <summary>
		/// Gets or sets the profile.
		/// </summary>
		/// <value>The profile.</value>
		public User Profile
		{
			get => _profile;
			set
			{
				// Assigning the same user raises no notifications.
				if (_profile == value)
				{
					return;
				}
				_profile = value;
				RaisePropertyChanged(() => Profile);
				// Each command property creates a new command on every get, so re-raising them
				// makes bindings re-check Profile != null.
				RaisePropertyChanged(() => OpenProfileEditorPageCommand);
				RaisePropertyChanged(() => OpenPasswordChangePageCommand);
				RaisePropertyChanged(() => DeleteUserCommand);
			}
		}

		/// <summary>
		/// Gets the open profile editor page command.
		/// </summary>
		/// <value>The open profile editor page command.</value>
		public IMvxCommand OpenProfileEditorPageCommand
		=> new MvxCommand(() => _navigationService.Navigate<MyUserProfileEditorViewModel>(), () => Profile != null);

		/// <summary>
		/// Gets the open password change page command.
		/// </summary>
		/// <value>The open password change page command.</value>
		public IMvxCommand OpenPasswordChangePageCommand
		=> new MvxCommand(() => _navigationService.Navigate<PasswordChangeViewModel>(), () => Profile != null);

		/// <summary>
		/// Gets the delete user command
		/// </summary>
		/// <value>The delete user command.</value>
		public IMvxCommand DeleteUserCommand
		=> new MvxCommand(async () =>
		{
			var title = "Delete Account";
			var message = "Are you sure you would like to delete your account? (Note - you will need to sign up again in order to sign into any clubs).";
			var accept = LocalizationResources.DialogButtonYes;
			var cancel = LocalizationResources.DialogButtonNo;

			// Only a true result from this confirmation goes on to delete; any other answer does
			// nothing.
			var confirm = await _platformServices.DialogProvider.DisplayAlert(title, message, accept, cancel);
			if (confirm)
			{
				// The id comes from the model's current user, not from Profile, though the two
				// normally match through the change handler.
				var deleteUserResult = await _messageBroker.SendRequest<DeleteUserMessage, bool>(new DeleteUserMessage(_userModel.CurrentUser.Id));
                if (deleteUserResult)
                {
                    await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogAccountDeletedTitle,
                                                                        LocalizationResources.DialogAccountDeletedMessage,
                                                                        LocalizationResources.DialogButtonOk);
                    // The order is: the success alert is dismissed, then this page closes, then
                    // SignOutMessage is published.
                    await _navigationService.Close(this);
					await _messageBroker.PublishAsync(new SignOutMessage());

                }
				else
				{
                    // On failure the page stays open, nothing else happens, and the user is not
                    // signed out.
                    await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogAccountDeletedFailedTitle,
                                                                        LocalizationResources.DialogAccountDeletedFailedMessage,
                                                                        LocalizationResources.DialogButtonOk);
				}
			}
		}, () => Profile != null);

		/// <inheritdoc />
		public override void Prepare()
		{
			// The reply is not awaited and Prepare returns at once. Profile changes only through
			// UserModel_PropertyChanged, not through this result.
			_messageBroker.SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage(true));
		}

		/// <inheritdoc />
		public override void ViewDestroy(bool viewFinishing = true)
		{
			// The subscription is removed only when the view is finishing. A destroy with
			// viewFinishing false keeps it, so Profile stays current.
			if (viewFinishing)
			{
				_userModel.PropertyChanged -= UserModel_PropertyChanged;
			}
			base.ViewDestroy(viewFinishing);
		}

		private void UserModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only changes to CurrentUser update Profile; other model property changes are
			// ignored.
			if (e.PropertyName.Equals(nameof(_userModel.CurrentUser)))
			{
				Profile = _userModel.CurrentUser;
			}
		}

	}
}
