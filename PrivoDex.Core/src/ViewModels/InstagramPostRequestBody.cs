/*
 * Pairs an access token with a creation id, which Newtonsoft.Json writes as access_token and
 * creation_id; nothing else is set.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class InstagramPostRequestBody
    {
        public InstagramPostRequestBody(string accessToken, string creationId)
        {
            AccessToken = accessToken;
            CreationId = creationId;
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("creation_id")]
        public string CreationId { get; set; }
    }
}
