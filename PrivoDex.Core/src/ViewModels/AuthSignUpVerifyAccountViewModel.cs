/*
 * Drives the sign-up step where the user picks how the account verification code is sent: by
 * phone, with a country dial code, or by email. The phone number, dial-code list and selected dial
 * code all pass straight through to the shared AuthWizardModel, whose PropertyChanged events are
 * relayed as this view model's own. Either verify command stores the chosen channel in
 * AuthWizardModel.AccountVerificationAction and then navigates to the password-creation step. The
 * phone path first checks the model's IsPhoneNumberValid and, if that fails, stops with a
 * validation error instead. The model subscription is added in the constructor and removed when
 * the view is destroyed as finishing, or in the finalizer.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using MvvmCross.Commands;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.ViewModels
{
    public class AuthSignUpVerifyAccountViewModel : BaseAuthWizardViewModel
    {
        public AuthSignUpVerifyAccountViewModel()
        {
            // The message is fixed once here; afterwards only HasValidationError is toggled to
            // show or hide it.
            ValidationErrorMessage = LocalizationResources.AuthPhoneNumberValidationErrorNotificationMessageText;

            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
        }

        ~AuthSignUpVerifyAccountViewModel()
        {
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }


        #region Properties


        public string PhoneNumber
        {
            get => AuthWizardModel.PhoneNumber;
            set => AuthWizardModel.PhoneNumber = value;
        }

        public IReadOnlyList<CountryDialCode> CountryDialCodes => AuthWizardModel.CountryDialCodes;

        public CountryDialCode SelectedCountryDialCode
        {
            get => AuthWizardModel.SelectedCountryDialCode;
            set => AuthWizardModel.SelectedCountryDialCode = value;
        }


        #endregion


        #region Command Properties


        public ICommand CancelStepCommand => new MvxAsyncCommand(() => NavigationService.Close(this));

        /// <summary>
        /// A new command is built on each read, so raising PropertyChanged for this name hands
        /// bindings a fresh command whose CanExecute re-checks that PhoneNumber is non-empty.
        /// </summary>
        public ICommand VerifyAccountPhoneNumberCommand => new MvxAsyncCommand(() =>
        {
            // Validation happens at tap time rather than while typing: an invalid number raises
            // the error flag and the task completes without navigating.
            HasValidationError = !AuthWizardModel.IsPhoneNumberValid;
            if (HasValidationError)
            {
                return Task.CompletedTask;
            }

            return VefiryAccountCommand_Handler(AuthVerifyAccountAction.Phone);
        },
        () => !string.IsNullOrEmpty(PhoneNumber));

        /// <summary>
        /// The email path skips phone validation and goes straight to recording the action and
        /// navigating.
        /// </summary>
        public ICommand VerifyAccountEmailCommand => new MvxAsyncCommand(() => VefiryAccountCommand_Handler(AuthVerifyAccountAction.Email));


        #endregion


        public override void ViewAppeared()
        {
            base.ViewAppeared();

            TrackEventManager.TrackAuthSignUpWizardEvent("Enter Phone Number");
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The model subscription is removed only when the view is finishing; otherwise this
            // instance keeps receiving model updates.
            if (viewFinishing)
            {
                AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
            }

            base.ViewDestroy(viewFinishing);
        }


        #region Helpers


        private void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(AuthWizardModel.PhoneNumber)))
            {
                // Editing the number clears any shown error immediately, and refreshing the
                // command re-evaluates its non-empty check.
                HasValidationError = false;
                RaisePropertyChanged(nameof(PhoneNumber));
                RaisePropertyChanged(nameof(VerifyAccountPhoneNumberCommand));
                return;   
            }

            if (e.PropertyName.Equals(nameof(AuthWizardModel.SelectedCountryDialCode)))
            {
                // A dial-code change needs no command refresh, since CanExecute depends only on
                // PhoneNumber.
                RaisePropertyChanged(nameof(SelectedCountryDialCode));
                return;
            }
        }

        /// <summary>
        /// Records a tracking event for Email or Phone, stores the action where the
        /// verification-code step reads it to choose its guidance text, then navigates to password
        /// creation. Any other action value is stored without a tracking event.
        /// </summary>
        private Task<bool> VefiryAccountCommand_Handler(AuthVerifyAccountAction action)
        {
            switch (action)
            {
                case AuthVerifyAccountAction.Email:
                    TrackEventManager.TrackAuthSignUpWizardEvent("Send Verification Code by Email");
                    break;
                case AuthVerifyAccountAction.Phone:
                    TrackEventManager.TrackAuthSignUpWizardEvent("Send Verification Code by Phone");
                    break;
            }
            AuthWizardModel.AccountVerificationAction = action;
            return NavigationService.Navigate<AuthCreatePasswordViewModel>();
        }


        #endregion
    }
}
