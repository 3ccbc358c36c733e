/*
 * Message asking whether a confirmed user exists for the given email.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class CheckConfirmedUserExistsMessage
    {
        public CheckConfirmedUserExistsMessage(string email)
        {
            Email = email;
        }
        public string Email { get; }
    }
}
