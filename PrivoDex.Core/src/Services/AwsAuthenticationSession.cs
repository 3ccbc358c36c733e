/*
 * Immutable sign-in session holding tokens and local issue and expiry times. Validity and expiry
 * are checked separately.
 */
using System;

namespace PrivoDex.Core.Services
{
    public class AwsAuthenticationSession : IAwsAuthenticationSession
    {
        public string AccessToken { get; }
        public string IdToken { get; }
        public string RefreshToken { get; }
        public string TokenType { get; }
        public DateTime IssuedTime { get; }
        public DateTime ExpirationTime { get; }

        /// <summary>
        /// All four strings must be non-empty; the issue and expiry times are not part of this
        /// check.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(AccessToken)
                               && !string.IsNullOrEmpty(IdToken)
                               && !string.IsNullOrEmpty(RefreshToken)
                               && !string.IsNullOrEmpty(TokenType);
        
        /// <summary>
        /// Compared against local time; a session whose ExpirationTime equals the current moment
        /// does not yet count as expired.
        /// </summary>
        public bool IsExpired => ExpirationTime.CompareTo(DateTime.Now) < 0;
        
        public AwsAuthenticationSession(string accessToken, string idToken, string refreshToken, string tokenType, DateTime issuedTime, DateTime expirationTime)
        {
            AccessToken = accessToken;
            IdToken = idToken;
            RefreshToken = refreshToken;
            TokenType = tokenType;
            IssuedTime = issuedTime;
            ExpirationTime = expirationTime;
        }
    }
}
