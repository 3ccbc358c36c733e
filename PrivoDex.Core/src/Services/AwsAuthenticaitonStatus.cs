namespace PrivoDex.Core.Services
{
    // Outcome of a call to the user pool, carried by AwsAuthenticationResponse.
    public enum AwsAuthenticaitonStatus
    {
        Success,
        GeneralError,
        IncorrectUsernameOrPassword,
        PasswordResetRequired,
        UserAlreadyExists,
        SignUpError,
        ResetPasswordError,
        ChangePasswordError,
        OldPasswordDoesntMatch,
        InvalidSession,
        RefreshSessionError,
        RefreshSessionInvalidTokenError,
        RefreshSessionNotAuthorizedError,
        // The user pool service's names and the view models' and controllers' names for one outcome.
        IncorrectCurrentPasswordError = OldPasswordDoesntMatch,
        UsernameExistsError = UserAlreadyExists
    }
}
