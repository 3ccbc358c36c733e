using System;

namespace PrivoDex.Core.Exceptions
{
    // Thrown when the user leaves the sign-in wizard without signing in.
    public class AuthWizardCanceledException : Exception
    {
        public AuthWizardCanceledException() : base("The sign-in wizard was canceled.")
        {
        }
    }
}
