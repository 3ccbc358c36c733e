/*
 * Holds the fields for a video: token, video URL, caption and a string published flag. Unlike the
 * image body, it also carries media_type. The constructor sets media_type to REELS, so every
 * instance built through it starts with that tag.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class InstagramVideoUploadRequestBody
    {
        public InstagramVideoUploadRequestBody(string accessToken, string videoUrl, string caption, string published)
        {
            AccessToken = accessToken;
            VideoUrl = videoUrl;
            Caption = caption;
            Published = published;
            MediaType = "REELS";
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("video_url")]
        public string VideoUrl { get; set; }

        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("published")]
        public string Published { get; set; }

        [JsonProperty("media_type")]
        public string MediaType { get; set; }
    }
}
