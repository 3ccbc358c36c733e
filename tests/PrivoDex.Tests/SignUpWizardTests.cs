using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.Attributes;
using PrivoDex.Core.Models;
using Xunit;

namespace PrivoDex.Tests
{
    public class SignUpWizardTests
    {
        [AuthWizardStep]
        public class WizardStepViewModel : MvxViewModel
        {
        }

        private static AuthWizardModel NewWizard(out IMvxNavigationService navigationService)
        {
            MvxIoCProvider.Initialize();
            navigationService = new MvxNavigationService(new MvxViewModelLoader());
            return new AuthWizardModel(navigationService);
        }

        [Fact]
        public void SignUpStartsOnUnitedKingdomAndChecksEmailPasswordAndPhone()
        {
            var wizard = NewWizard(out _);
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

        [Fact]
        public async Task WizardStepsCountNavigationToAndFromStepPagesAndResetClearsTheForm()
        {
            var wizard = NewWizard(out var navigationService);
            wizard.StartSignUpWizard();
            Assert.Equal(-1, wizard.CurrentStepIndex);

            await navigationService.Navigate<WizardStepViewModel>();
            await navigationService.Navigate<WizardStepViewModel>();
            Assert.Equal(1, wizard.CurrentStepIndex);

            await navigationService.Navigate<MvxNullViewModel>();
            Assert.Equal(1, wizard.CurrentStepIndex);

            wizard.Email = "jo@example.org";
            wizard.StartForgottenPasswordWizard();
            Assert.Equal(3, wizard.TotalStepCount);
            Assert.Equal(-1, wizard.CurrentStepIndex);
            Assert.Null(wizard.Email);
        }
    }
}
