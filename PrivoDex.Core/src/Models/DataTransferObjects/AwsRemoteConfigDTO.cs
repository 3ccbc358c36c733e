/*
 * String settings for an AWS user pool, its app client and region, hosted OAuth sign-in, and an
 * identity pool.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AwsRemoteConfigDTO
    {
        public string UserPoolId { get; set; }
        public string ClientId { get; set; }
        public string Region { get; set; }
        public string AppDomain { get; set; }
        public string OAuthSignInCallBackUrl { get; set; }
        public string OAuthScope { get; set; }
        public string OAuthResponseType { get; set; }
        public string IdentityPoolId { get; set; }
    }
}
