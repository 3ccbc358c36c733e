/*
 * Password change outcomes; Failed is 0, so an unset value reads as a failure.
 */
using PrivoDex.Core.Messaging;

namespace PrivoDex.Core.Messaging.Messages
{
    public enum UserPasswordChangeResponseType
    {
        Failed,
        IncorrectCurrentPassword,
        Success
    }
}
