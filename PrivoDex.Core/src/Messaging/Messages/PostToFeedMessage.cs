using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Publish a post to a specified channel, includes content and media and sends to channel feed.
    /// </summary>
    public class PostToFeedMessage
    {
        public PostToFeedMessage(ISimplePostModel postDataModel, Channel publishChannel, bool sendWithPN)
        {
            PostDataModel = postDataModel;
            PublishChannel = publishChannel;
            SendWithPN = sendWithPN;
        }

        public ISimplePostModel PostDataModel { get; }

        public Channel PublishChannel { get; }

        public bool SendWithPN { get; }
    }
}
