using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.Models;
using Xunit;

namespace PrivoDex.Tests
{
    public class SignUpWizardTests
    {
        private static AuthWizardModel NewWizard()
        {
            MvxIoCProvider.Initialize();
            return new AuthWizardModel(new MvxNavigationService(new MvxViewModelLoader()));
        }

        [Fact]
        public void SignUpStartsOnUnitedKingdomAndChecksEmailPasswordAndPhone()
        {
            var wizard = NewWizard();
            wizard.StartSignUpWizard();

            Assert.Equal(5, wizard.TotalStepCount);
            Assert.Equal("gb", wizard.SelectedCountryDialCode.Code.ToLower());

            wizard.Email = "jo.bloggs@example.org";
            Assert.True(wizard.IsEmailValid);
            wizard.Email = "jo.bloggs.example.org";
            Assert.False(wizard.IsEmailValid);
            wizard.Email = null;
            Assert.False(wizard.IsEmailValid);

            wizard.Password = "sevenCh";
            Assert.False(wizard.IsPasswordValid);
            wizard.Password = "eight ch";
            Assert.False(wizard.IsPasswordValid);
            wizard.Password = "eightChr";
            Assert.True(wizard.IsPasswordValid);
            wizard.ConfirmationPassword = "eightChR";
            Assert.False(wizard.IsConfirmationPasswordMatching);
            wizard.ConfirmationPassword = "eightChr";
            Assert.True(wizard.IsConfirmationPasswordMatching);

            wizard.PhoneNumber = "(0161) 496-0000";
            Assert.True(wizard.IsPhoneNumberValid);
            wizard.PhoneNumber = "123";
            Assert.False(wizard.IsPhoneNumberValid);
            wizard.PhoneNumber = "0161 496 000x";
            Assert.False(wizard.IsPhoneNumberValid);
        }
    }
}
