/*
 * Wraps one media id, which Newtonsoft.Json writes under the key media_fbid.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class FacebookMediaAttachment
    {
        public FacebookMediaAttachment(string mediaId)
        {
            MediaFBId = mediaId;
        }

        [JsonProperty("media_fbid")]
        public string MediaFBId { get; set; }
    }
}
