/*
 * Runs a password change screen with three bound entry fields and a command that checks them
 * locally, submits the change through the message broker and closes the view on success. The
 * handler submits only after every local check passes, and any failure on either step clears all
 * three fields. Submission runs on a background thread and reports back through a task completion
 * source, so the handler can await an outcome that is set inside a broker callback. Each failure
 * path shows its own alert before returning false.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Utilities;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using PrivoDex.Core.ApiLib.ViewModels;

namespace PrivoDex.Core.ViewModels
{
	public class PasswordChangeViewModel : BaseNetworkStatusMonitoringViewModel
	{
		readonly IPlatformServices _platformServices;
		readonly IMvxNavigationService _navigationService;
		readonly IMessageBroker _messageBroker;

		string _currentPassword;
		string _newPassword;
		string _confirmPassword;

		public PasswordChangeViewModel(IPlatformServices platformServices, IMvxNavigationService navigationService, IMessageBroker messageBroker, INetworkStatusController networkStatusController) : base(networkStatusController)
		{
			_platformServices = platformServices;
			_navigationService = navigationService;
			_messageBroker = messageBroker;
		}

		/// <summary>
		/// Each password setter returns early on an equal value, so bindings are notified only on a
		/// real change; ResetViewModel's null assignments raise notifications that clear the bound
		/// fields.
		/// </summary>
		public string CurrentPassword
		{
			get => _currentPassword;
			set
			{
				if (_currentPassword == value)
					return;
				_currentPassword = value;
				RaisePropertyChanged(nameof(CurrentPassword));
			}
		}

		public string NewPassword
		{
			get => _newPassword;
			set
			{
				if (_newPassword == value)
					return;
				_newPassword = value;
				RaisePropertyChanged(nameof(NewPassword));
			}
		}

		public string ConfirmPassword
		{
			get => _confirmPassword;
			set
			{
				if (_confirmPassword == value)
					return;
				_confirmPassword = value;
				RaisePropertyChanged(nameof(ConfirmPassword));
			}
		}

		public IMvxCommand ChangePasswordCommand => new MvxAsyncCommand(ChangePasswordCommandHandler);

		/// <summary>
		/// The view is closed and the event tracked only when both validation and submission return
		/// true.
		/// </summary>
		async Task ChangePasswordCommandHandler()
		{
			if (!await ValidatePasswordEntries())
			{
				ResetViewModel();
				return;
			}
			if (!await SubmitPasswordChange())
			{
				ResetViewModel();
				return;
			}
			Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackUserEvent("Changed Password");
			_navigationService.Close(this);
		}

		/// <summary>
		/// Checks stop at the first failure, so only one alert appears, in this order: empty
		/// fields, then mismatch, then the strength rule. For example, a new value "abc" and a
		/// confirmation of "abd" produce the mismatch alert without reaching the strength check.
		/// </summary>
		async Task<bool> ValidatePasswordEntries()
		{
			if (string.IsNullOrEmpty(CurrentPassword) || string.IsNullOrEmpty(NewPassword) || string.IsNullOrEmpty(ConfirmPassword))
			{
				await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.AllPasswordFieldsAreRequiredErrorMessage, null,
				                                                    LocalizationResources.DialogButtonOk);
				return false;
			}
			if (NewPassword != ConfirmPassword)
			{
				await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitlePasswordsDontMatchText,
				                                                    LocalizationResources.PasswordsDontMatchValidationMessage,
				                                                    LocalizationResources.DialogButtonOk);
				return false;
			}
			if (!PasswordValidationUtil.CheckIsPasswordValid(NewPassword))
			{
				await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleInvalidPasswordText,
				                                                    LocalizationResources.PasswordValidationExceptionMessage,
				                                                    LocalizationResources.DialogButtonOk);
				return false;
			}
			return true;
		}

		void ResetViewModel()
		{
			CurrentPassword = null;
			NewPassword = null;
			ConfirmPassword = null;
		}

		/// <summary>
		/// The returned task is completed from the broker callback: true only after a Success
		/// response and its alert, and false on any other response or when the connectivity request
		/// answers false.
		/// </summary>
		Task<bool> SubmitPasswordChange()
		{
			var taskCompletionSource = new TaskCompletionSource<bool>();
			InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
			{
				var connectionAvailable = await _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(new ConnectivityAwareActionMessage(async () =>
				{
					// The properties are read when the action runs, not when it is queued, so it
					// sends whatever values they hold at that moment.
					var connectivityAwareActionMessage = new ChangeCurrentUserPasswordMessage(CurrentPassword, NewPassword);
					var response = await _messageBroker.SendRequest<ChangeCurrentUserPasswordMessage, UserPasswordChangeResponseType> (connectivityAwareActionMessage);
					if (response == UserPasswordChangeResponseType.Success)
					{
						await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleSuccessText,
						                                                    LocalizationResources.DialogPasswordChangeSuccessMessage,
						                                                    LocalizationResources.DialogButtonOk);
						taskCompletionSource.SetResult(true);
					}
					else
					{
						// IncorrectCurrentPassword gets its own message, and every other
						// non-success response shares the generic failure text.
						var message = response == UserPasswordChangeResponseType.IncorrectCurrentPassword
							? LocalizationResources.DialogCurrentPasswordIncorrectExeptionMessage
							: LocalizationResources.DialogPasswordChangeFailedMessage;
						await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleFailedText, message, LocalizationResources.DialogButtonOk);
						taskCompletionSource.SetResult(false);
					}
				}, true, null, null));
				if (!connectionAvailable)
				{
					taskCompletionSource.SetResult(false);
				}
			});
			return taskCompletionSource.Task;
		}
	}
}
