/*
 * Amazon Cognito settings: user pool, client and region, the OAuth sign-in domain, callback, scope
 * and response type, and the identity pool.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public interface IAwsCognitoIdentityServiceConfig
    {
        string UserPoolId { get; }

        string ClientId { get; }

        string Region { get; }

        string AppDomain { get; }

        string OAuthSignInCallBackUrl { get; }

        string OAuthScope { get; }

        string OAuthResponseType { get; }

        string IdentityPoolId { get; }
    }
}
