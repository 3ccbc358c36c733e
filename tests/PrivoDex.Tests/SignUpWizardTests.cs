/*
 * Checks the sign-up wizard's validation flags by setting its password, confirmation and
 * phone-number properties and reading the matching flag after each assignment.
 */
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
            // Sets up MvvmCross's static IoC provider before the navigation service and wizard are
            // built.
            MvxIoCProvider.Initialize();
            return new AuthWizardModel(new MvxNavigationService(new MvxViewModelLoader()));
        }

        [Fact]
        public void SignUpPasswordsNeedEightCharactersWithoutSpacesAndAMatchingConfirmationAndPhoneNumbersDigitsAndPunctuation()
        {
            var wizard = NewWizard();

            // Eight characters including a space fail; "eightChr" has the same length and passes.
            wizard.Password = "eight ch";
            Assert.False(wizard.IsPasswordValid);
            wizard.Password = "eightChr";
            Assert.True(wizard.IsPasswordValid);
            // Only the last letter's case differs, so matching is case-sensitive.
            wizard.ConfirmationPassword = "eightChR";
            Assert.False(wizard.IsConfirmationPasswordMatching);
            wizard.ConfirmationPassword = "eightChr";
            Assert.True(wizard.IsConfirmationPasswordMatching);

            wizard.PhoneNumber = "(0161) 496-0000";
            Assert.True(wizard.IsPhoneNumberValid);
            // One letter among the digits makes the number invalid.
            wizard.PhoneNumber = "0161 496 000x";
            Assert.False(wizard.IsPhoneNumberValid);
        }
    }
}
