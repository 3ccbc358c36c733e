/*
 * Mutable token that holds sign-in state, token type and access token, and offers a Reset call.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public interface IAuthenticationToken
    {
        AuthenticationTokenState State { get; set; }
        
        string TokenType { get; set; }

        string AccessToken { get; set; }

        void Reset();
    }
}
