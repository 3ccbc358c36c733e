/*
 * Message holding the email and password for a sign-in attempt, stored without validation.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class AwsSignInMessage
    {
        public AwsSignInMessage(string email, string password)
        {
            Email = email;
            Password = password;
        }

        public string Email { get; }
        public string Password { get; }
    }
}
