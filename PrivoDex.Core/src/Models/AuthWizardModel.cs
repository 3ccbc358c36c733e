/*
 * Holds the data a user enters while moving through the sign-up and forgotten-password wizards,
 * and tracks which step is on screen. The model subscribes to the MvvmCross navigation service and
 * moves CurrentStepIndex up when a view model carrying AuthWizardStepAttribute is shown, and down
 * when one is closed. StartSignUpWizard, StartForgottenPasswordWizard and Reset clear every
 * entered value and set the wizard type and step count, so one of them should be called before a
 * wizard begins. Validation results are computed on each read and raise no change notifications.
 */
using PrivoDex.Core.Attributes;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.StaticData;
using PrivoDex.Core.Utilities;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Models
{
    public class AuthWizardModel : MvxNotifyPropertyChanged, IAuthWizardModel
    {
        #region - Private Members -

        /// <summary>
        /// Shared navigation service whose BeforeNavigate and BeforeClose events drive
        /// CurrentStepIndex; it is also needed by the finalizer to detach those handlers.
        /// </summary>
        private readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// Starts at -1 so that showing the first wizard step moves it to 0.
        /// </summary>
        private int _currentStepIndex = -1;

        private CountryDialCode _selectedCountryDialCode;
        private string _fullName;
        private string _email;
        private string _phoneNumber;
        private string _password;
        private string _confirmationPassword;

        private int _totalStepCount;

        private AuthVerifyAccountAction _accountVerificationAction;
        private string _accountVerificationCode;

        #endregion - Private Members -

        #region - Constructors -

        public AuthWizardModel(IMvxNavigationService navigationService)
        {
            // Both handlers are attached here and detached in the finalizer, so step counting runs
            // for as long as this instance stays subscribed.
            this._navigationService = navigationService;
            this._navigationService.BeforeNavigate += this.NavigationService_BeforeNavigate;
            this._navigationService.BeforeClose += this.NavigationService_BeforeClose;

            this.CountryDialCodes = CountryDialCodeLoader.GetCountryDialCodes().ToList();
            // The entry whose Code matches "gb" ignoring case becomes the default; if the list has
            // no such entry this stays null.
            this.SelectedCountryDialCode = this.CountryDialCodes.FirstOrDefault(country => country.Code.ToLower() == "gb");
        }

        ~AuthWizardModel()
        {
            this._navigationService.BeforeNavigate -= this.NavigationService_BeforeNavigate;
            this._navigationService.BeforeClose -= this.NavigationService_BeforeClose;
        }

        #endregion - Constructors -

        #region - Public Properties -

        public string FullName
        {
            get { return this._fullName; }
            set
            {
                if (this._fullName == value)
                {
                    return;
                }

                this._fullName = value;
                this.RaisePropertyChanged(nameof(this.FullName));
            }
        }

        public string Email
        {
            get { return this._email; }
            set
            {
                if (this._email == value)
                {
                    return;
                }

                this._email = value?.Trim();
                this.RaisePropertyChanged(nameof(this.Email));
            }
        }

        public string PhoneNumber
        {
            get { return this._phoneNumber; }
            set
            {
                if (this._phoneNumber == value)
                {
                    return;
                }

                this._phoneNumber = value;
                this.RaisePropertyChanged(nameof(this.PhoneNumber));
            }
        }

        /// <summary>
        /// Builds the number with the country prefix: spaces are removed and one leading zero is
        /// dropped, so "07700 900123" becomes "7700900123", placed after the selected DialCode.
        /// Returns null for a null or empty PhoneNumber, and otherwise needs a selected dial code.
        /// </summary>
        public string FullPhoneNumber
        {
            get
            {
                if (string.IsNullOrEmpty(this.PhoneNumber))
                {
                    return null;
                }

                var phoneNumber = this.PhoneNumber.Replace(" ", string.Empty);
                phoneNumber = phoneNumber.StartsWith("0") ? phoneNumber.Substring(1) : phoneNumber;
                return $"{this.SelectedCountryDialCode.DialCode}{phoneNumber}";
            }
        }

        public string Password
        {
            get { return this._password; }
            set
            {
                if (this._password == value)
                {
                    return;
                }

                this._password = value;
                this.RaisePropertyChanged(nameof(this.Password));
            }
        }

        public string ConfirmationPassword
        {
            get { return this._confirmationPassword; }
            set
            {
                if (this._confirmationPassword == value)
                {
                    return;
                }

                this._confirmationPassword = value;
                this.RaisePropertyChanged(nameof(this.ConfirmationPassword));
            }
        }

        public string AccountVerificationCode
        {
            get { return this._accountVerificationCode; }
            set
            {
                if (this._accountVerificationCode == value)
                {
                    return;
                }

                this._accountVerificationCode = value;
                this.RaisePropertyChanged(nameof(this.AccountVerificationCode));
            }
        }

        public int TotalStepCount
        {
            get { return this._totalStepCount; }
            private set
            {
                if (this._totalStepCount == value)
                {
                    return;
                }

                this._totalStepCount = value;
                this.RaisePropertyChanged(nameof(this.TotalStepCount));
            }
        }

        public int CurrentStepIndex
        {
            get { return this._currentStepIndex; }
            private set
            {
                if (this._currentStepIndex == value)
                {
                    return;
                }

                this._currentStepIndex = value;
                this.RaisePropertyChanged(nameof(this.CurrentStepIndex));
            }
        }

        public bool IsEmailValid => EmailValidationUtil.CheckIsEmailValid(this.Email);

        public bool IsPhoneNumberValid => PhoneNumberValidationUtil.CheckIsPhoneNumberValid(this.PhoneNumber);

        public bool IsPasswordValid => PasswordValidationUtil.CheckIsPasswordValid(this.Password);

        /// <summary>
        /// Uses string equality, so after a reset both values are null and this reports true.
        /// </summary>
        public bool IsConfirmationPasswordMatching => this.Password == this.ConfirmationPassword;

        public IReadOnlyList<CountryDialCode> CountryDialCodes { get; }

        public CountryDialCode SelectedCountryDialCode
        {
            get { return this._selectedCountryDialCode; }
            set
            {
                if (this._selectedCountryDialCode == value)
                {
                    return;
                }

                this._selectedCountryDialCode = value;
                this.RaisePropertyChanged(nameof(this.SelectedCountryDialCode));
            }
        }

        public AuthVerifyAccountAction AccountVerificationAction
        {
            get { return this._accountVerificationAction; }
            set
            {
                if (this._accountVerificationAction == value)
                {
                    return;
                }

                this._accountVerificationAction = value;
                this.RaisePropertyChanged(nameof(this.AccountVerificationAction));
            }
        }

        /// <summary>
        /// Auto-property with a private setter, so changing it raises no property-changed
        /// notification.
        /// </summary>
        public AuthWizardType WizardType { get; private set; }

        public Type HostViewModelType { get; set; }

        #endregion - Public Properties -

        #region - Public Methods -

        public void Reset()
        {
            // Clears every field and sets zero steps with the default wizard type.
            this.Reset(AuthWizardType.Default, 0);
        }

        public void StartSignUpWizard()
        {
            // The sign-up wizard is counted as five steps.
            this.Reset(AuthWizardType.SignUpWizard, 5);
        }

        public void StartForgottenPasswordWizard()
        {
            // The forgotten-password wizard is counted as three steps.
            this.Reset(AuthWizardType.ForgottenPasswordWizard, 3);
        }

        #endregion - Public Methods -

        #region - Private Methods -

        /// <summary>
        /// Each value is assigned through its property setter, so a notification is raised only for
        /// values that actually change. CurrentStepIndex returns to -1, ready for the next shown
        /// step to become 0.
        /// </summary>
        private void Reset(AuthWizardType wizardType, int totalStepCount)
        {
            this.FullName = null;
            this.Email = null;
            this.PhoneNumber = null;
            this.SelectedCountryDialCode = this.CountryDialCodes.FirstOrDefault(country => country.Code.ToLower() == "gb");
            this.Password = null;
            this.ConfirmationPassword = null;
            this.AccountVerificationCode = null;
            this.AccountVerificationAction = AuthVerifyAccountAction.Default;
            this.WizardType = wizardType;
            this.TotalStepCount = totalStepCount;
            this.CurrentStepIndex = -1;
        }

        #endregion - Private Methods -

        #region - Event Handlers -

        /// <summary>
        /// Counts forward only for Show navigations, so other navigation modes leave the index
        /// unchanged even for wizard steps.
        /// </summary>
        private void NavigationService_BeforeNavigate(object sender, MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs e)
        {
            if (e.Mode != MvvmCross.Navigation.EventArguments.NavigationMode.Show)
            {
                return;
            }

            // Only view models whose type carries AuthWizardStepAttribute, including inherited
            // ones, count as wizard steps; any other navigation is ignored.
            var attributes = e.ViewModel.GetType().GetCustomAttributes(true).OfType<AuthWizardStepAttribute>();
            if (!attributes.Any())
            {
                return;
            }

            this.CurrentStepIndex++;
        }

        /// <summary>
        /// Unlike BeforeNavigate, this handler does not check the navigation mode, so closing any
        /// wizard-step view model moves the index back by one.
        /// </summary>
        private void NavigationService_BeforeClose(object sender, MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs e)
        {
            var attributes = e.ViewModel.GetType().GetCustomAttributes(true).OfType<AuthWizardStepAttribute>();
            if (!attributes.Any())
            {
                return;
            }

            this.CurrentStepIndex--;
        }

        #endregion - Event Handlers -
    }
}
