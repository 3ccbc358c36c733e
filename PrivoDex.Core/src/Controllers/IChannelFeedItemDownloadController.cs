/*
 * An internal contract that asynchronously returns the offline content for a given feed item.
 */
using System.Threading.Tasks;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Controllers
{
    interface IChannelFeedItemDownloadController
    {
        Task<ChannelFeedItemContent> GetChannelFeedItemOfflineContent(ChannelFeedItem item);
    }
}
