/*
 * Signals that the authentication page was dismissed, with a flag telling whether the auth wizard
 * finished.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class AwsAuthenticationPageDismissMessage
    {
        public AwsAuthenticationPageDismissMessage(bool authWizardCompleted)
        {
            AuthWizardCompleted = authWizardCompleted;
        }

        public bool AuthWizardCompleted { get; }
    }
}
