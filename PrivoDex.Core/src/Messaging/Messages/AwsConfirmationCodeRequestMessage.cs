/*
 * Requests a confirmation code for an email address, tagged with the AwsConfirmationCodeReason it
 * is needed for.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class AwsConfirmationCodeRequestMessage
    {
        public AwsConfirmationCodeRequestMessage(string email, AwsConfirmationCodeReason reason)
        {
            Email = email;
            Reason = reason;
        }
        public AwsConfirmationCodeReason Reason { get; }
        public string Email { get; }
    }
}
