/*
 * Handles sign-in with its own Email and Password fields rather than the wizard model. Editing
 * either field clears the validation error and refreshes the sign-in command. The command checks
 * the email format locally, sends an AwsSignInMessage through the broker behind a busy alert,
 * dismisses the wizard on success, and otherwise maps the returned status to an error message. The
 * forgotten-password command starts the password-reset wizard with the typed email copied in.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class AuthSignInViewModel : BaseAuthWelcomeViewModel<AuthWelcomeViewModelParameter>
    {
        private string _email;
        private string _password;

        #region - Init -

        public AuthSignInViewModel() =>
            AuthenticationContextMessage = LocalizationResources.AuthSignInDefaultDescriptionText;

        #endregion        

        #region - Public Properties -

        public string Email
        {
            get => _email;
            set
            {
                if (_email == value)
                {
                    return;
                }

                _email = value.Trim();

                RaisePropertyChanged(nameof(Email));
                // Raising SignInCommand makes bindings fetch a new command instance whose
                // CanExecute sees the new value.
                RaisePropertyChanged(nameof(SignInCommand));

                // Any edit clears a shown error, so a failure message does not outlive the input
                // that caused it.
                HasValidationError = false;
                ValidationErrorMessage = null;
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (_password == value)
                {
                    return;
                }

                _password = value;
                RaisePropertyChanged(nameof(Password));

                RaisePropertyChanged(nameof(SignInCommand));
                
                HasValidationError = false;
                ValidationErrorMessage = null;
            }
        }
        #endregion        

        #region - Commands -

        public ICommand SignInCommand => new MvxAsyncCommand(SignInCommand_Handler,
                                                             SignInCommand_CanExecute);

        public ICommand ForgottenPasswordCommand => new MvxAsyncCommand(ForgottenPasswordCommand_Handler);

        public ICommand CancelCommand => new MvxAsyncCommand(CancelCommand_Handler);
        #endregion        

        #region - Initialize -

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            TrackEventManager.TrackAuthSignInEvent("Enter Email and Password");
        }

        #endregion        

        #region - CanExecute -

        /// <summary>
        /// Only requires both fields to be non-empty; the email format is checked when the command
        /// runs.
        /// </summary>
        private bool SignInCommand_CanExecute() => !string.IsNullOrEmpty(Email) && !string.IsNullOrEmpty(Password);

        #endregion        

        #region - Command handlers -

        private Task SignInCommand_Handler() => InvokeOnBackgroundThreadAsync(async () =>
                                                {
                                                    // Validate the email address first
                                                    if (!EmailValidationUtil.CheckIsEmailValid(Email))
                                                    {
                                                        ValidationErrorMessage = LocalizationResources.AuthEmailValidationErrorNotificationMessageText;
                                                        HasValidationError = true;
                                                        return;
                                                    }

                                                    // Show loading indicator
                                                    var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
                                                    await busyAlert.Display();

                                                    // Send the request
                                                    var message = new AwsSignInMessage(Email, Password);
                                                    AwsAuthenticaitonStatus responseStatus = await MessageBroker.SendRequest<AwsSignInMessage, AwsAuthenticaitonStatus>(message);

                                                    await busyAlert.Cancel();

                                                    if (responseStatus == AwsAuthenticaitonStatus.Success)
                                                    {
                                                        TrackEventManager.TrackAuthSignInEvent("Signed In Sucessfully");
                                                        // The wizard is dismissed with true only on Success.
                                                        DismissWizardCommand.Execute(true);
                                                        return;
                                                    }

                                                    // An error has occured
                                                    HasValidationError = true;

                                                    if (responseStatus == AwsAuthenticaitonStatus.PasswordResetRequired)
                                                    {
                                                        ValidationErrorMessage = LocalizationResources.AuthSignInPasswordResetRequiredErrorNotificationMessageText;
                                                    }
                                                    else if (responseStatus == AwsAuthenticaitonStatus.IncorrectUsernameOrPassword)
                                                    {
                                                        ValidationErrorMessage = LocalizationResources.AuthSignInWrongEmailOrPasswordErrorNotificationMessageText;
                                                    }
                                                    else
                                                    {
                                                        ValidationErrorMessage = LocalizationResources.AuthSignInGenericErrorNotificationMessageText;
                                                        // Only statuses without a specific message are
                                                        // logged, with the status name formatted in the
                                                        // invariant culture.
                                                        TrackEventManager.TrackDebugEvent(string.Format(CultureInfo.InvariantCulture, "Sign in failed: {0}", responseStatus));
                                                    }
                                                });

        private Task<bool> ForgottenPasswordCommand_Handler()
        {
            // The wizard is started first and the typed Email copied in afterwards, so
            // AuthEmailViewModel, which reads AuthWizardModel.Email, opens with it filled in.
            AuthWizardModel.StartForgottenPasswordWizard();
            AuthWizardModel.Email = Email;

            return NavigationService.Navigate<AuthEmailViewModel>();
        }

        private Task CancelCommand_Handler() => NavigationService.Close(this);

        #endregion
    }
}
