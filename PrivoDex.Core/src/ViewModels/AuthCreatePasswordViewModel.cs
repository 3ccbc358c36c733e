/*
 * Handles the password step shared by the sign-up and forgotten-password wizards. Password and
 * ConfirmationPassword read and write the shared AuthWizardModel, and the model's change events
 * re-raise them, refresh the next-step command and clear any validation error. The subscription is
 * added on construction, renewed in ViewAppearing and removed in ViewDisappeared. The next-step
 * command checks password validity and then the match, then branches on WizardType: sign-up sends
 * an account-creation request, forgotten-password requests a confirmation code, and either one
 * moves to AuthVerificationCodeViewModel on success, with a busy alert shown while the request
 * runs.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Services;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class AuthCreatePasswordViewModel : BaseAuthWizardViewModel
    {
        #region - Public Properties -

        public string Password
        {
            get => AuthWizardModel.Password;
            set => AuthWizardModel.Password = value;
        }

        public string ConfirmationPassword
        {
            get => AuthWizardModel.ConfirmationPassword;
            set => AuthWizardModel.ConfirmationPassword = value;
        }

        #endregion

        #region - Commands -

        /// <summary>
        /// Each read builds a new command; raising PropertyChanged for OpenNextStepCommand makes
        /// bindings fetch a new instance whose CanExecute reflects the current fields.
        /// </summary>
        public ICommand CancelStepCommand => new MvxAsyncCommand(CancelStepCommand_Handler);

        public ICommand OpenNextStepCommand => new MvxAsyncCommand(OpenNextStepCommand_Handler,
                                                                   OpenNextStepCommand_CanExecute);

        #endregion

        #region - Initialize -

        public AuthCreatePasswordViewModel()
        {
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
        }

        ~AuthCreatePasswordViewModel()
        {
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }

        #endregion

        #region - Life cycle -

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Removing before adding leaves exactly one subscription whether the handler was
            // attached by the constructor or removed by ViewDisappeared; removing a handler that
            // is not attached does nothing.
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;

            // Re-raising lets the view pick up model values that changed while the handler was
            // detached.
            RaisePropertyChanged(nameof(Password));
            RaisePropertyChanged(nameof(ConfirmationPassword));
            RaisePropertyChanged(nameof(OpenNextStepCommand));
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // Until ViewAppearing subscribes again, model changes are not forwarded to this view
            // model.
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Track events
            switch (AuthWizardModel.WizardType)
            {
                // Other wizard types log no tracking event for this step.
                case AuthWizardType.SignUpWizard:
                    TrackEventManager.TrackAuthSignUpWizardEvent("Create Password");
                    break;

                case AuthWizardType.ForgottenPasswordWizard:
                    TrackEventManager.TrackAuthPasswordResetWizardEvent("Create Password");
                    break;
            }
        }

        #endregion

        #region - Event Handlers -

        private void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(AuthWizardModel.Password)))
            {
                RaisePropertyChanged(nameof(Password));
                RaisePropertyChanged(nameof(OpenNextStepCommand));

                // Editing either field clears an earlier error, so a stale message does not stay
                // visible while the user retypes.
                ResetValidationError();
            }
            else if (e.PropertyName.Equals(nameof(AuthWizardModel.ConfirmationPassword)))
            {
                RaisePropertyChanged(nameof(ConfirmationPassword));
                RaisePropertyChanged(nameof(OpenNextStepCommand));

                ResetValidationError();
            }
        }

        #endregion

        #region - Private Methods -

        private void ResetValidationError()
        {
            HasValidationError = false;
            ValidationErrorMessage = string.Empty;
        }

        #endregion

        #region - Command Handlers -

        private Task<bool> CancelStepCommand_Handler() => NavigationService.Close(this);

        /// <summary>
        /// Only requires both fields to be non-empty; the validity and match rules are checked in
        /// the handler so that they can show an error message.
        /// </summary>
        private bool OpenNextStepCommand_CanExecute() => !string.IsNullOrEmpty(Password) &&
                                                         !string.IsNullOrEmpty(ConfirmationPassword);

        /// <summary>
        /// Validity is checked before the match, so an invalid password is reported even when the
        /// two entries also differ; the early returns hand back Task.CompletedTask so every path of
        /// the lambda returns a Task.
        /// </summary>
        private Task OpenNextStepCommand_Handler() => InvokeOnBackgroundThreadAsync(() =>
        {
                                                                                       // Ensure the password is valid
                                                                                       if (!AuthWizardModel.IsPasswordValid)
                                                                                       {
                                                                                           ValidationErrorMessage = LocalizationResources.PasswordValidationExceptionMessage;
                                                                                           HasValidationError = true;
                                                                                           return Task.CompletedTask;
                                                                                       }

                                                                                       // Ensure that both passwords match
                                                                                       if (!AuthWizardModel.IsConfirmationPasswordMatching)
                                                                                       {
                                                                                           ValidationErrorMessage = LocalizationResources.PasswordsDontMatchValidationMessage;
                                                                                           HasValidationError = true;
                                                                                           return Task.CompletedTask;
                                                                                       }

                                                                                       switch (AuthWizardModel.WizardType)
                                                                                       {
                                                                                           case AuthWizardType.SignUpWizard:
                                                                                               return SignUpWizard_OpenNextStepCommand_Handler();
                                                                                           case AuthWizardType.ForgottenPasswordWizard:
                                                                                               return ForgottenPasswordWizard_OpenNextStepCommand_Handler();
                                                                                           // Wizard types other than the two handled ones end
                                                                                           // here without doing anything.
                                                                                           default:
                                                                                               return Task.CompletedTask;
                                                                                       }
        });

        private async Task<bool> SignUpWizard_OpenNextStepCommand_Handler()
        {
            var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
            await busyAlert.Display();

            // Create AWS user account
            string phoneValue = AuthWizardModel.AccountVerificationAction == AuthVerifyAccountAction.Phone ?
                                AuthWizardModel.FullPhoneNumber :
                                null;
            var createAccountMessage = AwsSignUpMessage.GetCreateAccountMessage(AuthWizardModel.FullName,
                                                                                AuthWizardModel.Email,
                                                                                phoneValue,
                                                                                Password);

            // Send the request
            AwsAuthenticaitonStatus createAccountResponse = await MessageBroker.SendRequest<AwsSignUpMessage, AwsAuthenticaitonStatus>(createAccountMessage);

            // The busy alert is removed before the response is examined, so it is gone before an
            // error is shown or navigation starts.
            await busyAlert.Cancel();

            // Handle the error or carry on
            if (createAccountResponse == AwsAuthenticaitonStatus.SignUpError)
            {
                ValidationErrorMessage = LocalizationResources.AuthUnableCreateAccountErrorMessage;
                HasValidationError = true;
                return false;
            }
            else if (createAccountResponse == AwsAuthenticaitonStatus.UsernameExistsError)
            {
                ValidationErrorMessage = LocalizationResources.AuthUserAlreadyExistsErrorNotificationMessageText;
                HasValidationError = true;
                return false;
            }
            else
            {
                // Returns the result of the navigation call as this handler's result.
                return await NavigationService.Navigate<AuthVerificationCodeViewModel>();
            }
        }

        private async Task<bool> ForgottenPasswordWizard_OpenNextStepCommand_Handler()
        {
            var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
            await busyAlert.Display();

            // Send confirmation code request
            var confirmationCodeRequestMessage = new AwsConfirmationCodeRequestMessage(AuthWizardModel.Email,
                                                                                       AwsConfirmationCodeReason.VerifyEmailForPasswordReset);
            bool success = await MessageBroker.SendRequest<AwsConfirmationCodeRequestMessage, bool>(confirmationCodeRequestMessage);

            await busyAlert.Cancel();
            // A false reply shows the reset error and keeps the user on this step.
            if (!success)
            {
                ValidationErrorMessage = LocalizationResources.AuthUnableResetPasswordErrorMessage;
                HasValidationError = true;
                return false;
            }
            else
            {
                return await NavigationService.Navigate<AuthVerificationCodeViewModel>();
            }
        }

        #endregion
    }
}
