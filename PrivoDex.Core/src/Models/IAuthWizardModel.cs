/*
 * Bindable state for a multi-step auth wizard. Callers set the name, email, phone number,
 * password, confirmation password and verification code. They read back validity flags, the full
 * phone number, the step count and the current step. A country dial code is chosen from a
 * read-only list, and HostViewModelType is a settable Type. WizardType is read-only, and Reset,
 * StartSignUpWizard and StartForgottenPasswordWizard are the only methods.
 */
using System;
using System.Collections.Generic;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    public interface IAuthWizardModel : MvvmCross.ViewModels.IMvxNotifyPropertyChanged
    {
        string FullName { get; set; }

        string Email { get; set; }

        string PhoneNumber { get; set; }

        string FullPhoneNumber { get; }

        string Password { get; set; }

        string AccountVerificationCode { get; set; }

        string ConfirmationPassword { get; set; }

        int TotalStepCount { get; }

        int CurrentStepIndex { get; }

        bool IsEmailValid { get; }

        bool IsPhoneNumberValid { get; }

        bool IsPasswordValid { get; }

        bool IsConfirmationPasswordMatching { get; }

        IReadOnlyList<CountryDialCode> CountryDialCodes { get; }

        CountryDialCode SelectedCountryDialCode { get; set; }

        AuthVerifyAccountAction AccountVerificationAction { get; set; }

        AuthWizardType WizardType { get; }
        Type HostViewModelType { get; set; }

        void Reset();

        void StartSignUpWizard();

        void StartForgottenPasswordWizard();
    }
}
