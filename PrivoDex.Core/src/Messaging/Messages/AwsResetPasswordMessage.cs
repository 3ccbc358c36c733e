/*
 * Carries the email, password and confirmation code that a password reset needs together; all
 * three are stored as given, without validation.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class AwsResetPasswordMessage
    {
        public AwsResetPasswordMessage(string email, string password, string confirmationCode)
        {
            Email = email;
            Password = password;
            ConfirmationCode = confirmationCode;
        }

        public string Email { get; }
        public string Password { get; }
        public string ConfirmationCode { get; }
    }
}
