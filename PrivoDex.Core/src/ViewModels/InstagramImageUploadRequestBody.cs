/*
 * Holds the fields sent for a single image: token, image URL, caption and a string published flag.
 * Newtonsoft.Json writes each one under the key in its JsonProperty attribute. No value is checked
 * or defaulted here.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class InstagramImageUploadRequestBody
    {
        public InstagramImageUploadRequestBody(string accessToken, string imageUrl, string caption, string published)
        {
            AccessToken = accessToken;
            ImageUrl = imageUrl;
            Caption = caption;
            Published = published;
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("published")]
        public string Published { get; set; }
    }
}
