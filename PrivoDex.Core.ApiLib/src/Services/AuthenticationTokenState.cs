/*
 * Sign-in progress of a token, from not authenticated through success, failure or cancellation.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public enum AuthenticationTokenState
    {
        NotAuthenticated,
        Authenticating,
        Authenticated,
        Failed,
        Cancelled,
        None = NotAuthenticated,
        AuthenticationSuccessful = Authenticated,
        Granted = Authenticated,
        Canceled = Cancelled
    }
}
