/*
 * Holds mutable token data that the sign-in flow fills in and that request code reads to build the
 * Authorization header, with Reset returning it to an unauthenticated state.
 */
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.Services
{
    public class AuthenticationToken : IAuthenticationToken
    {
        /// <inheritdoc />
        public AuthenticationTokenState State { get; set; }

        /// <inheritdoc />
        public string TokenType { get; set; }

        /// <inheritdoc />
        public string AccessToken { get; set; }

        /// <summary>
        /// After Reset, the State check in GetAuthenticationToken no longer passes, so the next
        /// call signs in again.
        /// </summary>
        public void Reset()
        {
            State = AuthenticationTokenState.None;
            TokenType = null;
            AccessToken = null;
        }
    }
}
