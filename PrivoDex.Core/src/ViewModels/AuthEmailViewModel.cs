/*
 * Handles the email step shared by the sign-up and forgotten-password wizards, keeping Email in
 * the shared AuthWizardModel. On next, the address is checked with IsEmailValid and the broker is
 * asked whether a confirmed user with that email exists, with a busy alert shown meanwhile.
 * Sign-up continues only if no such user exists; forgotten-password requires one, records the
 * verification channel and moves to the password step.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class AuthEmailViewModel : BaseAuthWizardViewModel
    {
        #region - Public Properties -

        /// <summary>
        /// First space-separated word of FullName, e.g. "Ann Lee" gives "Ann"; null when FullName
        /// is null.
        /// </summary>
        public string Name => AuthWizardModel.FullName?.Split(' ')[0];

        public string Email
        {
            get => AuthWizardModel.Email;
            set => AuthWizardModel.Email = value;
        }

        #endregion

        #region - Commands -

        public ICommand CancelStepCommand => new MvxAsyncCommand(CancelStepCommand_Handler);

        public ICommand OpenNextStepCommand => new MvxAsyncCommand(OpenNextStepCommand_Handler,
                                                                   OpenNextStepCommand_CanExecute);

        #endregion

        #region - Initialize -

        public AuthEmailViewModel()
        {
            // The subscription lasts until ViewDestroy is called with viewFinishing set to true.
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
        }

        ~AuthEmailViewModel()
        {
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // When viewFinishing is false the subscription is kept, so model changes still reach
            // this view model.
            if (viewFinishing)
            {
                AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
            }

            base.ViewDestroy(viewFinishing);
        }

        #endregion

        #region - Life cycle -

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Track events
            switch (AuthWizardModel.WizardType)
            {
                case AuthWizardType.SignUpWizard:
                    TrackEventManager.TrackAuthSignUpWizardEvent("Enter Email");
                    break;

                case AuthWizardType.ForgottenPasswordWizard:
                    TrackEventManager.TrackAuthPasswordResetWizardEvent("Enter Email");
                    break;
            }
        }

        #endregion

        #region - Event Handlers -

        private void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(AuthWizardModel.Email)))
            {
                // Any change to the email clears the error flag; the message text is replaced on
                // the next failure.
                HasValidationError = false;

                RaisePropertyChanged(nameof(Email));
                RaisePropertyChanged(nameof(OpenNextStepCommand));
            }
            else if(e.PropertyName.Equals(nameof(AuthWizardModel.FullName)))
            {
                RaisePropertyChanged(nameof(Name));
            }
        }

        #endregion

        #region - Command Handlers -

        private Task<bool> CancelStepCommand_Handler() => NavigationService.Close(this);

        /// <summary>
        /// Only requires a non-empty email; the format is checked by IsEmailValid in the handler.
        /// </summary>
        private bool OpenNextStepCommand_CanExecute() => !string.IsNullOrEmpty(Email);

        private Task OpenNextStepCommand_Handler() => InvokeOnBackgroundThreadAsync(async () =>
                                                    {
                                                        // An invalid address returns before the busy alert
                                                        // is shown, so no request is sent.
                                                        if (!AuthWizardModel.IsEmailValid)
                                                        {
                                                            ValidationErrorMessage = LocalizationResources.AuthEmailValidationErrorNotificationMessageText;
                                                            HasValidationError = true;
                                                            return;
                                                        }

                                                        // Show loading indicator
                                                        var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
                                                        await busyAlert.Display();

                                                        // Send requst to check if the user exists
                                                        var userExistsRequest = new CheckConfirmedUserExistsMessage(Email);
                                                        UserExists userExists = await MessageBroker.SendRequest<CheckConfirmedUserExistsMessage, UserExists>(userExistsRequest);
			                                            
                                                        // The alert is removed before branching; for other
                                                        // wizard types nothing happens after the request.
                                                        await busyAlert.Cancel();

                                                        // Check which wizard type we should handel
                                                        switch (AuthWizardModel.WizardType)
                                                        {
                                                            case AuthWizardType.SignUpWizard:
                                                                await SignUpWizard_OpenNextStepCommand_Handler(userExists);
                                                                break;
                                                            case AuthWizardType.ForgottenPasswordWizard:
                                                                await ForgottenPasswordWizard_OpenNextStepCommand_Handler(userExists);
                                                                break;
                                                        }
                                                    });

        private Task<bool> SignUpWizard_OpenNextStepCommand_Handler(UserExists userExists)
        {
            // If the user already exists, handle error
            if (userExists.UserDoesExist)
            {
                ValidationErrorMessage = LocalizationResources.AuthUserAlreadyExistsErrorNotificationMessageText;
                HasValidationError = true;
                return Task.FromResult(false);
            }

            // If not, carry on and navigate to the next step
            return NavigationService.Navigate<AuthSignUpVerifyAccountViewModel>();
        }

        private Task<bool> ForgottenPasswordWizard_OpenNextStepCommand_Handler(UserExists userExists)
        {
            if (!userExists.UserDoesExist)
            {
                ValidationErrorMessage = LocalizationResources.AuthUserNotRegisteredErrorNotificationMessageText;
                HasValidationError = true;
                return Task.FromResult(false);
            }

            // Select the associated verification type
            if (userExists.EmailVerified)
            {
                AuthWizardModel.AccountVerificationAction = AuthVerifyAccountAction.Email;
            }

            if (userExists.PhoneVerified)
            {
                AuthWizardModel.AccountVerificationAction = AuthVerifyAccountAction.Phone;                                         
            }

            return NavigationService.Navigate<AuthCreatePasswordViewModel>();
        }

        #endregion
    }
}
