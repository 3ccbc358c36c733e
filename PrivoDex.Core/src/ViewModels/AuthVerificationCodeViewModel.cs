/*
 * Handles the verification-code step shared by the sign-up and forgotten-password wizards.
 * AuthWizardModel.WizardType selects the flow, and AccountVerificationAction selects the guidance
 * text. The next-step command moves to a background thread, shows a busy alert and sends a request
 * through the message broker: confirm-account for sign-up, reset-password for the
 * forgotten-password flow. On success it signs in with the email and password held in the wizard
 * model and dismisses the wizard as completed. If that automatic sign-in fails, it navigates to
 * the sign-in screen. If the first request fails, the user stays on this step with an error
 * message.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.ViewModels
{
    public class AuthVerificationCodeViewModel : BaseAuthWizardViewModel
    {
        public AuthVerificationCodeViewModel()
        {
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
        }

        ~AuthVerificationCodeViewModel()
        {
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }


        #region Properties


        public string AccountVerificationCode
        {
            get => AuthWizardModel.AccountVerificationCode;
            set => AuthWizardModel.AccountVerificationCode = value;
        }

        /// <summary>
        /// Phone and Email map to their localized guidance texts; any other action yields an empty
        /// string.
        /// </summary>
        public string GuidanceText
        {
            get
            {
                if (AuthWizardModel.AccountVerificationAction == AuthVerifyAccountAction.Phone)
                    return LocalizationResources.AuthPhoneVerificationCodeGuidanceText;
                if (AuthWizardModel.AccountVerificationAction == AuthVerifyAccountAction.Email)
                    return LocalizationResources.AuthEmailVerificationCodeGuidanceText;
                else
                    return string.Empty;
            }
        }


        #endregion


        #region Command Properties


        /// <summary>
        /// A new command is built on each read, so raising PropertyChanged for this name makes the
        /// view re-query OpenNextStepCommand_CanExecute.
        /// </summary>
        public ICommand OpenNextStepCommand => new MvxAsyncCommand(OpenNextStepCommand_Handler,
                                                                   OpenNextStepCommand_CanExecute);


        #endregion


        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Only the two known wizard types record an event; any other type tracks nothing.
            switch (AuthWizardModel.WizardType)
            {
                case AuthWizardType.SignUpWizard:

                    TrackEventManager.TrackAuthSignUpWizardEvent("Enter Verification Code");
                    break;

                case AuthWizardType.ForgottenPasswordWizard:

                    TrackEventManager.TrackAuthPasswordResetWizardEvent("Enter Verification Code");
                    break;
            }
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The model subscription is removed only when the view is finishing, so a
            // non-finishing teardown keeps this instance updated.
            if (viewFinishing)
                AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;

            base.ViewDestroy(viewFinishing);
        }


        #region Helpers


        private void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(AuthWizardModel.AccountVerificationCode)))
            {
                RaisePropertyChanged(nameof(AccountVerificationCode));
                RaisePropertyChanged(nameof(OpenNextStepCommand));
                return;
            }
        }

        private bool OpenNextStepCommand_CanExecute() => !string.IsNullOrEmpty(AccountVerificationCode);

        /// <summary>
        /// Dispatches on WizardType inside the background call. An unknown type completes
        /// immediately, and the bool the flow handlers return is discarded here.
        /// </summary>
        private Task OpenNextStepCommand_Handler()
        {
            return InvokeOnBackgroundThreadAsync(() =>
            {
                switch (AuthWizardModel.WizardType)
                {
                    case AuthWizardType.SignUpWizard:
                        return SignUpWizard_OpenNextStepCommand_Handler();

                    case AuthWizardType.ForgottenPasswordWizard:
                        return ForgottenPassowrdWizard_OpenNextStepCommand_Handler();

                    default:
                        return Task.CompletedTask;
                }
            });
        }

        async private Task<bool> SignUpWizard_OpenNextStepCommand_Handler()
        {
            // The busy alert is created on the main thread and stays up across both broker
            // requests; each exit path cancels it before showing an error or navigating.
            var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
            await busyAlert.Display();

            // Confirmation pairs the Email stored in the wizard model with the code typed on this
            // step.
            var confirmAccountmessage = AwsSignUpMessage.GetConfirmAccountMessage(AuthWizardModel.Email, AccountVerificationCode);
            var confirmResponseStatus = await MessageBroker.SendRequest<AwsSignUpMessage, AwsAuthenticaitonStatus>(confirmAccountmessage);

            // Any status other than Success stops the flow here. The alert is cancelled first so
            // the error message becomes visible.
            if (confirmResponseStatus != AwsAuthenticaitonStatus.Success)
            {
                await busyAlert.Cancel();
                ValidationErrorMessage = LocalizationResources.AuthUnableCreateAccountErrorMessage;
                HasValidationError = true;
                return false;
            }

            // Signs in automatically using the email and password already stored in the wizard
            // model, so the user does not retype them.
            var signInMessage = new AwsSignInMessage(AuthWizardModel.Email, AuthWizardModel.Password);
            var signInResponseStatus = await MessageBroker.SendRequest<AwsSignInMessage, AwsAuthenticaitonStatus>(signInMessage);

            await busyAlert.Cancel();

            // A failed auto sign-in after a confirmed account is not shown as an error. It is
            // logged as a debug event, and the method returns the result of navigating to the
            // sign-in screen.
            if (signInResponseStatus != AwsAuthenticaitonStatus.Success)
            {
                TrackEventManager.TrackDebugEvent($"Auto sign in failed during sign up wizard: {signInResponseStatus}");

                return await NavigationService.Navigate<AuthSignInViewModel>();
            }

            TrackEventManager.TrackAuthSignUpWizardEvent("Signed Up Successfully");
            // Execute(true) publishes the dismiss message with completed set to true; the method
            // returns true without awaiting that publish.
            DismissWizardCommand.Execute(true);
            return true;
        }

        /// <summary>
        /// Follows the same sequence as sign-up, except the first request resets the password using
        /// the email, new password and code together, and a failure shows the reset-specific error.
        /// </summary>
        async private Task<bool> ForgottenPassowrdWizard_OpenNextStepCommand_Handler()
        {
            var busyAlert = await PlatformServices.DialogProvider.CreateBusyAlertOnMainThread();
            await busyAlert.Display();

            var resetPasswordMessage = new AwsResetPasswordMessage(AuthWizardModel.Email, AuthWizardModel.Password, AccountVerificationCode);
            var resetPasswordResponseStatus = await MessageBroker.SendRequest<AwsResetPasswordMessage, AwsAuthenticaitonStatus>(resetPasswordMessage);
            if (resetPasswordResponseStatus != AwsAuthenticaitonStatus.Success)
            {
                await busyAlert.Cancel();
                ValidationErrorMessage = LocalizationResources.AuthUnableResetPasswordErrorMessage;
                HasValidationError = true;
                return false;
            }

            var signInMessage = new AwsSignInMessage(AuthWizardModel.Email, AuthWizardModel.Password);
            var signInResponseStatus = await MessageBroker.SendRequest<AwsSignInMessage, AwsAuthenticaitonStatus>(signInMessage);

            await busyAlert.Cancel();

            if (signInResponseStatus != AwsAuthenticaitonStatus.Success)
            {
                TrackEventManager.TrackDebugEvent($"Auto sign in failed during forgotten password: {signInResponseStatus}");

                return await NavigationService.Navigate<AuthSignInViewModel>();
            }

            TrackEventManager.TrackAuthPasswordResetWizardEvent("Password Reset Successful");
            DismissWizardCommand.Execute(true);
            return true;
        }


        #endregion
    }
}
