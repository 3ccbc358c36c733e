using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{

    /// <summary>
    /// Report feed item for inappropriate content.
    /// </summary>
    public class ReportInappropriateChannelFeedItemMessage
    {
        public ReportInappropriateChannelFeedItemMessage(ChannelFeedItem item)
        {
            Item = item;
        }

        public ChannelFeedItem Item { get; }
    }
}
