/*
 * Enums for the account verification action and the auth wizard type, each with Default as its
 * zero value.
 */
namespace PrivoDex.Core.Models
{
    public enum AuthVerifyAccountAction
    {
        Default,
        Email,
        Phone
    }

    public enum AuthWizardType
    {
        Default,
        SignUpWizard,
        ForgottenPasswordWizard
    }
}
