// Stand-in for Amazon.Extensions.CognitoAuthentication and Amazon.CognitoIdentity: the user object the
// app signs in with. Sign-in sends the password itself (USER_PASSWORD_AUTH) to the user-pool stand-in
// instead of the SRP exchange; credentials for other services carry the user's id token.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Amazon.CognitoIdentity;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Runtime;

namespace Amazon.Extensions.CognitoAuthentication
{
    public class CognitoUserPool
    {
        public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider, string clientSecret = null)
        {
            PoolID = poolID;
            ClientID = clientID;
            Provider = provider;
            ClientSecret = clientSecret;
        }

        public string PoolID { get; }

        public string ClientID { get; }

        public string ClientSecret { get; }

        internal AmazonCognitoIdentityProviderClient Provider { get; }
    }

    public class CognitoUserSession
    {
        public CognitoUserSession(string idToken, string accessToken, string refreshToken, DateTime issuedTime, DateTime expirationTime)
        {
            IdToken = idToken;
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            IssuedTime = issuedTime;
            ExpirationTime = expirationTime;
        }

        public string IdToken { get; }

        public string AccessToken { get; }

        public string RefreshToken { get; }

        public DateTime IssuedTime { get; }

        public DateTime ExpirationTime { get; }

        public bool IsValid() => ExpirationTime.ToUniversalTime() > DateTime.UtcNow;
    }

    public class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
    }

    public class InitiateRefreshTokenAuthRequest
    {
        public AuthFlowType AuthFlowType { get; set; }
    }

    public class AuthFlowResponse
    {
        public string SessionID { get; set; }

        public string ChallengeName { get; set; }

        public IDictionary<string, string> ChallengeParameters { get; set; } = new Dictionary<string, string>();

        public AuthenticationResultType AuthenticationResult { get; set; }
    }

    public class CognitoUser
    {
        private readonly AmazonCognitoIdentityProviderClient _provider;

        /// <summary>
        /// ClientSecret is kept but never used, so no SECRET_HASH goes with any call here, while
        /// the real library adds one when the pool client has a secret.
        /// </summary>
        public CognitoUser(string userID, string clientID, CognitoUserPool pool, AmazonCognitoIdentityProviderClient provider,
            string clientSecret = null, string status = null, string username = null)
        {
            UserID = userID;
            ClientID = clientID;
            UserPool = pool;
            _provider = provider;
            ClientSecret = clientSecret;
            Status = status;
            Username = username ?? userID;
        }

        public string UserID { get; }

        public string Username { get; }

        public string ClientID { get; }

        public string ClientSecret { get; }

        public string Status { get; }

        public CognitoUserPool UserPool { get; }

        public CognitoUserSession SessionTokens { get; set; }

        public Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest srpRequest) =>
            AuthenticateAsync(AuthFlowType.USER_PASSWORD_AUTH, new { USERNAME = Username, PASSWORD = srpRequest.Password });

        public Task<AuthFlowResponse> StartWithRefreshTokenAuthAsync(InitiateRefreshTokenAuthRequest refreshTokenRequest) =>
            AuthenticateAsync(refreshTokenRequest.AuthFlowType ?? AuthFlowType.REFRESH_TOKEN_AUTH,
                new { REFRESH_TOKEN = SessionTokens?.RefreshToken });

        public Task ConfirmSignUpAsync(string confirmationCode, bool forcedAliasCreation) =>
            _provider.InvokeAsync("ConfirmSignUp",
                new { ClientId = ClientID, Username, ConfirmationCode = confirmationCode, ForceAliasCreation = forcedAliasCreation });

        public Task ForgotPasswordAsync() => _provider.InvokeAsync("ForgotPassword", new { ClientId = ClientID, Username });

        public Task ConfirmForgotPasswordAsync(string confirmationCode, string newPassword) =>
            _provider.InvokeAsync("ConfirmForgotPassword",
                new { ClientId = ClientID, Username, ConfirmationCode = confirmationCode, Password = newPassword });

        public Task ResendConfirmationCodeAsync() =>
            _provider.InvokeAsync("ResendConfirmationCode", new { ClientId = ClientID, Username });

        public Task ChangePasswordAsync(string oldPass, string newPass)
        {
            EnsureAuthenticated();
            return _provider.InvokeAsync("ChangePassword",
                new { SessionTokens.AccessToken, PreviousPassword = oldPass, ProposedPassword = newPass });
        }

        public CognitoAWSCredentials GetCognitoAWSCredentials(string identityPoolID, RegionEndpoint identityPoolRegion)
        {
            EnsureAuthenticated();
            return new CognitoAWSCredentials(identityPoolID, identityPoolRegion, SessionTokens.IdToken);
        }

        private async Task<AuthFlowResponse> AuthenticateAsync(AuthFlowType flow, object parameters)
        {
            var reply = await _provider.InvokeAsync("InitiateAuth",
                new { AuthFlow = flow.Value, ClientId = ClientID, AuthParameters = parameters }).ConfigureAwait(false);

            var response = new AuthFlowResponse { SessionID = (string)reply["Session"], ChallengeName = (string)reply["ChallengeName"] };
            if (reply["ChallengeParameters"] is JsonObject challenge)
                foreach (var pair in challenge) response.ChallengeParameters[pair.Key] = (string)pair.Value;

            if (reply["AuthenticationResult"] is JsonObject result)
            {
                var tokens = response.AuthenticationResult = new AuthenticationResultType
                {
                    AccessToken = (string)result["AccessToken"],
                    IdToken = (string)result["IdToken"],
                    RefreshToken = (string)result["RefreshToken"],
                    TokenType = (string)result["TokenType"],
                    ExpiresIn = (int?)result["ExpiresIn"] ?? 0,
                };
                var now = DateTime.UtcNow;
                SessionTokens = new CognitoUserSession(tokens.IdToken, tokens.AccessToken,
                    tokens.RefreshToken ?? SessionTokens?.RefreshToken, now, now.AddSeconds(tokens.ExpiresIn));
            }

            return response;
        }

        private void EnsureAuthenticated()
        {
            if (SessionTokens == null || !SessionTokens.IsValid())
                throw new NotAuthorizedException("User is not authenticated.");
        }
    }
}

namespace Amazon.CognitoIdentity
{
    /// <summary>Credentials of a signed-in user for other services: the session token is the user's id
    /// token. Nothing here sends them (the app's S3 uploads sign with the upload user's key).</summary>
    public class CognitoAWSCredentials : AWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region, string idToken)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
            IdToken = idToken;
        }

        public string IdentityPoolId { get; }

        public RegionEndpoint Region { get; }

        public string IdToken { get; }

        /// <summary>
        /// Built locally from the pool id (or "cognito"), the fixed secret "cognito" and the id
        /// token, while the SDK's CognitoAWSCredentials trades the token with Cognito Identity for
        /// temporary AWS keys.
        /// </summary>
        public override ImmutableCredentials GetCredentials() => new ImmutableCredentials(IdentityPoolId ?? "cognito", "cognito", IdToken);
    }
}
