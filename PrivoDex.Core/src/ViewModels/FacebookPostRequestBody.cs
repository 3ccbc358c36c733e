/*
 * Groups an access token, a message, a list of FacebookMediaAttachment items and a published flag
 * into one body. Newtonsoft.Json writes it with the snake_case keys from the JsonProperty
 * attributes. Published is a string, so the caller's text is serialized unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class FacebookPostRequestBody
    {
        public FacebookPostRequestBody(string accessToken, string message, List<FacebookMediaAttachment> mediaList, string published)
        {
            AccessToken = accessToken;
            Message = message;
            MediaList = mediaList;
            Published = published;
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("attached_media")]
        public List<FacebookMediaAttachment> MediaList { get; set; }

        [JsonProperty("published")]
        public string Published { get; set; }
    }
}
