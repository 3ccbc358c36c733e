/*
 * Builds a JSON body with a token, a caption and a list of child ids, under the keys access_token,
 * caption, media_type and children. The constructor fixes media_type to CAROUSEL, so callers
 * supply only the token, caption and children.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class InstagramCarouselPublishRequestBody
    {
        public InstagramCarouselPublishRequestBody(string accessToken, string caption, List<string> children)
        {
            AccessToken = accessToken;
            Caption = caption;
            MediaType = "CAROUSEL";
            Children = children;
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("media_type")]
        public string MediaType { get; set; }

        [JsonProperty("children")]
        public List<string> Children { get; set; }
    }
}
