/*
 * Message carrying a single authorization code string for the federated sign-in flow.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class AwsFederatedSignInMessage
    {
        public AwsFederatedSignInMessage(string authorizationCode)
        {
            AuthorizationCode = authorizationCode;
        }

        public string AuthorizationCode { get; }
    }
}
