/*
 * Title, message and post type for a feed post. Title and message are fixed at construction, and
 * the text argument becomes Message.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class PostToFeedDataDTO
    {
        [JsonProperty("title")]
        public string Title { get; }

        [JsonProperty("message")]
        public string Message { get; }

        [JsonProperty("postType")]
        public PostToFeedType PostType { get; set; }

        public PostToFeedDataDTO(string title, string text, PostToFeedType postType)
        {
            Title = title;
            Message = text;
            PostType = postType;
        }
    }
}
