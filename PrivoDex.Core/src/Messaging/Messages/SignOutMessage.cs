/*
 * Signal with no payload; the message type alone asks for sign-out.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class SignOutMessage
    {
        public SignOutMessage()
        {
        }
    }
}
