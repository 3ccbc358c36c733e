/*
 * Edits the signed-in user's name, description and profile picture, which are copied from the user
 * model when the view model is built. Changing the picture shows an action sheet, then sends a
 * media-picker request through the message broker; the chosen file becomes the shown avatar and is
 * kept as the path to send with the next save. Saving first checks the name. It then moves to a
 * background thread and wraps the save request in a connectivity-aware action sent through the
 * broker. The save result picks a failure or success alert, and after the success alert the page
 * closes. The Saving flag turns off both commands while the save request is pending.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ValueObjects;
using PrivoDex.Core.Models;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Linq;
using PrivoDex.Core.ApiLib.Utilities;
using MvvmCross;

namespace PrivoDex.Core.ViewModels
{
	/// <summary>
	/// View model for profile editor section.
	/// </summary>
	/// <seealso cref="BaseNetworkStatusMonitoringViewModel" />
	public class MyUserProfileEditorViewModel : BaseNetworkStatusMonitoringViewModel
	{
		private readonly IPlatformServices _platformServices;
		private readonly IMessageBroker _messageBroker;
		private readonly IMvxNavigationService _navigationService;
		private string _name;
		private string _description;
		private string _avatarUrl;
		/// <summary>
		/// Stays null until a photo is picked, so saving without a new photo sends null as the
		/// avatar path.
		/// </summary>
		private string _newAvatarPath;
		private bool _saving;

		/// <summary>
		/// Initializes a new instance of the <see cref="MyUserProfileEditorViewModel" /> class.
		/// </summary>
		public MyUserProfileEditorViewModel(IUserModel userModel,
		                                    IPlatformServices platformServices,
		                                    IMessageBroker messageBroker,
		                                    IMvxNavigationService navigationService,
		                                    INetworkStatusController networkStatusController)
			: base(networkStatusController)
		{
			_platformServices = platformServices;
			_messageBroker = messageBroker;
			_navigationService = navigationService;
			// These values are read only once, here, so later changes to the model's current user
			// do not show up in this editor.
			Name = userModel.CurrentUser.Name;
			Description = userModel.CurrentUser.Description;
			AvatarUrl = userModel.CurrentUser.ProfilePictureUrl;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get => _name;
			set
			{
				if (_name != value)
				{
					_name = value;
					RaisePropertyChanged(() => Name);
				}
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get => _description;
			set
			{
				if (_description != value)
				{
					_description = value;
					RaisePropertyChanged(() => Description);
				}
			}
		}

		/// <summary>
		/// Gets or sets the avatar URL.
		/// </summary>
		/// <value>The avatar URL.</value>
		public string AvatarUrl
		{
			get => _avatarUrl;
			set
			{
				if (_avatarUrl != value)
				{
					_avatarUrl = value;
					RaisePropertyChanged(() => AvatarUrl);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MyUserProfileEditorViewModel" /> is saving.
		/// </summary>
		/// <value><c>true</c> if saving; otherwise, <c>false</c>.</value>
		public bool Saving
		{
			get => _saving;
			private set
			{
				if (_saving != value)
				{
					_saving = value;
					RaisePropertyChanged(() => Saving);
					// Each command property builds a new command on every get. Raising a change
					// for them makes bindings fetch new instances whose can-execute check reads
					// the updated Saving value.
					RaisePropertyChanged(() => SaveCommand);
					RaisePropertyChanged(() => ChangeAvatartCommand);
				}
			}
		}

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public IMvxCommand SaveCommand
		=> new MvxAsyncCommand(SaveCommandHandler, () => !Saving);

        /// <summary>
        /// Gets the change avatart command.
        /// </summary>
        /// <value>The change avatart command.</value>
        public IMvxCommand ChangeAvatartCommand
		=> new MvxAsyncCommand(ChangeAvatartCommandHandler, () => !Saving);

		private async Task SaveCommandHandler()
		{
			// A null or empty name stops the save with an alert. A name of only spaces passes this
			// check.
			if (string.IsNullOrEmpty(Name))
			{
				await DisplaySaveDialog(LocalizationResources.DialogTitleErrorEnterFullName, LocalizationResources.EnterFullNameErrorMessage);
				return;
			}
			// This call is not awaited, so the command ends once the work is handed off, before
			// any save takes place.
			InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
			{
			    Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackUserEvent("Updated Profile");
				// An async lambda stored as an Action runs as async void. Whatever invokes it
				// cannot await it, and the save goes on by itself after the first await.
				var dataLoadingAction = new Action(async () =>
				{
					// Name, Description and the picked path are read when this action runs, not
					// when Save was tapped.
					var saveProfileMessage = new SaveCurrentUserProfileMessage(Name, Description, _newAvatarPath);
					// Saving becomes true only once the wrapped action actually runs, so both
					// commands stay enabled until then.
					Saving = true;
					var result = await _messageBroker.SendRequest<SaveCurrentUserProfileMessage, bool>(saveProfileMessage);
					Saving = false;
					if (!result)
					{
						await DisplaySaveDialog(LocalizationResources.DialogTitleFailedText, LocalizationResources.UnableToSaveProfileErrorMessage);
						return;
					}
					await DisplaySaveDialog(LocalizationResources.DialogTitleSuccessText, LocalizationResources.UserProfileSaveSuccessMessage);
					_navigationService.Close(this);
				});
				// The save is not run here directly. It goes to whichever handler answers
				// ConnectivityAwareActionMessage, and this code ignores the bool reply.
				var connectivityAwareActionMessage = new ConnectivityAwareActionMessage(dataLoadingAction, true);
				_messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(connectivityAwareActionMessage);
			});
		}

		/// <summary>
		/// Shows a single OK-button alert. Callers await it, so closing the page after success
		/// waits until the alert is dismissed.
		/// </summary>
		private Task DisplaySaveDialog(string title, string message)
		=> _platformServices.DialogProvider.DisplayAlert(title, message, LocalizationResources.DialogButtonOk);

		private async Task ChangeAvatartCommandHandler()
		{
			var cancelAction = LocalizationResources.DialogButtonCancel;
			var libraryAction = LocalizationResources.DialogButtonChooseFromLibraryText;
			var cameraAction = LocalizationResources.DialogButtonTakePhotoText;
			var buttonText = await _platformServices.DialogProvider.DisplayActionSheet(LocalizationResources.DialogTitleSetProfilePhotoText, 
			                                                                            cancelAction, 
			                                                                            null, 
			                                                                            new [] {libraryAction, cameraAction});
			// Cancel returns with no change. Any other result, including one that matches neither
			// label, falls through, and only the exact library label picks the library; everything
			// else uses the camera.
			if (buttonText == cancelAction)
			{
				return;
			}
			var mediaOptions = new MediaPickerOptions(buttonText == libraryAction ? MediaPickerSource.Library : MediaPickerSource.Camera, new [] {MediaPickerMediaType.Image})
			{
				AllowMultipleSelection = false,
				ClearIntermediateFiles = true,
			};
			var mediaPickerMessage = new MediaPickerMessage(mediaOptions);
			var mediaPickerResult = await _messageBroker.SendRequest<MediaPickerMessage, MediaPickerResult>(mediaPickerMessage);
			if (mediaPickerResult.Files.Any())
			{
				// Only the first returned file is used. AvatarUrl shows the local image at once,
				// while _newAvatarPath carries it into the next save message.
				AvatarUrl = mediaPickerResult.Files[0].Uri.LocalPath;
				_newAvatarPath = mediaPickerResult.Files[0].Uri.LocalPath;
			}
		}
	}
}
