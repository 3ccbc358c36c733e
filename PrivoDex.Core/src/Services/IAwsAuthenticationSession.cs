/*
 * A signed-in session's tokens, token type, issue and expiry times, and its validity and expiry
 * flags.
 */
using System;

namespace PrivoDex.Core.Services
{
    public interface IAwsAuthenticationSession
    {
        string AccessToken { get; }

        string IdToken { get; }

        string RefreshToken { get; }

        string TokenType { get; }

        DateTime IssuedTime { get; }

        DateTime ExpirationTime { get; }

        bool IsValid { get; }

        bool IsExpired { get; }
    }
}
