/*
 * Signal with no payload; the message type alone asks for sign-in to start.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class SignInMessage
    {
        public SignInMessage()
        {
        }
    }
}
