/*
 * Drives sign-up and password reset on the phone from the More tab, using the Step and Steps
 * commands inherited from PhoneTest. Each test types the six-digit code read from the mail line
 * that the last NextButton tap returns, then checks the profile name to confirm the user is signed
 * in.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace PrivoDex.Tests
{
    /// <summary>Sign-up and forgotten password as a person does them on the phone, from More, with the
    /// confirmation code from the mail the user pool sends.</summary>
    public class AuthPhoneTests : PhoneTest
    {
        /// <summary>Taps the step's button and reads the code the user was mailed.</summary>
        string MailedCode(string email) => Regex.Match(Step("tap NextButton"), $@"\(mail to {Regex.Escape(email)}: code (\d{{6}})\)").Groups[1].Value;

        [Fact]
        public void ANewUserSignsUpWithTheMailedCodeAndIsSignedIn()
        {
            // Tab 4 is More and its item 12 leads to sign-up; the first email typed has no at
            // sign.
            Steps("tap button2", "pick BottomNavigationView 4", "pick ListView 12", "tap SignUpButton", "press Confirm",
                "type FullNameEditText Cara New", "tap NextButton", "type EmailEditText cara.example.org");
            Assert.Contains("You must enter a valid email address", Step("tap NextButton"));
            // An address with no dot after the at sign is rejected too.
            Step("type EmailEditText cara@privodex");
            Assert.Contains("You must enter a valid email address", Step("tap NextButton"));
            Steps("type EmailEditText cara@privodex.test", "tap NextButton", "tap EmailButton",
                "type PasswordEditText Cara1234!", "type ConfirmationPasswordEditText Cara1234!");
            // MailedCode has already tapped NextButton to send the code, so this NextButton tap
            // confirms it.
            Steps("type CodeEditText " + MailedCode("cara@privodex.test"), "tap NextButton");

            // More item 7 opens the profile, which shows the full name typed at the start.
            Assert.Contains("UserName TextView \"Cara New\"", Step("pick ListView 7"));
        }

        [Fact]
        public void AForgottenPasswordIsResetWithTheMailedCodeAndSignsIn()
        {
            Steps("tap button2", "pick BottomNavigationView 4", "pick ListView 12", "tap SignInButton", "tap ForgottenPasswordButton",
                "type EmailEditText ben@privodex.test", "tap NextButton", "type PasswordEditText NewBen123!", "type ConfirmationPasswordEditText NewBen123!");
            // The new password was typed before the code, so this one tap both confirms the code
            // and sets the password.
            Steps("type CodeEditText " + MailedCode("ben@privodex.test"), "tap NextButton");

            Assert.Contains("UserName TextView \"Ben Barista\"", Step("pick ListView 7"));
        }
    }
}
