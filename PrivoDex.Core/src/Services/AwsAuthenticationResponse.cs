/*
 * Extends a session with an outcome status. The status-only constructor yields empty tokens and
 * zero lifetime, so such a response is never IsValid.
 */
using System;

namespace PrivoDex.Core.Services
{
    public class AwsAuthenticationResponse : AwsAuthenticationSession
    {
        public AwsAuthenticaitonStatus Status { get; }

        public AwsAuthenticationResponse(AwsAuthenticaitonStatus status)
            : this(string.Empty, string.Empty, string.Empty, string.Empty, 0L, status)
        {
        }

        /// <summary>
        /// Expiry is measured from the local clock at construction; expiresIn 3600 gives an
        /// ExpirationTime one hour after this object is created.
        /// </summary>
        public AwsAuthenticationResponse(string accessToken, string idToken, string refreshToken, string tokenType, long expiresIn, AwsAuthenticaitonStatus status = AwsAuthenticaitonStatus.Success)
            : base(accessToken, idToken, refreshToken, tokenType, DateTime.Now, DateTime.Now.AddSeconds(expiresIn))
        {
            this.Status = status;
        }
    }
}
