/*
 * Enums for the two sign-up actions and for the reason a confirmation code was sent, with None for
 * no reason.
 */
using PrivoDex.Core.Messaging;

namespace PrivoDex.Core.Messaging.Messages
{
    public enum AwsSignUpAction
    {
        CreateAccount,
        ConfirmAccount,
        SignUp = CreateAccount,
        ConfirmSignUp = ConfirmAccount
    }

    public enum AwsConfirmationCodeReason
    {
        VerifyEmailForPasswordReset,
        VerifyEmailForNewAccount,
        None,
        ResetPassoword = VerifyEmailForPasswordReset
    }
}
