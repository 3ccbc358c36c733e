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
        UsernameExistsError,
        SignUpError,
        ResetPasswordError,
        ChangePasswordError,
        OldPasswordDoesntMatch,
        IncorrectCurrentPasswordError,
        InvalidSession,
        RefreshSessionError,
        RefreshSessionInvalidTokenError,
        RefreshSessionNotAuthorizedError
    }
}
