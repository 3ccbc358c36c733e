/*
 * Loads an item's thumbnail through FFImageLoading only to learn its original dimensions, then
 * records on the item whether the thumbnail is portrait and what its aspect ratio is.
 */
using FFImageLoading;
using PrivoDex.Core.Models.ValueObjects;
using System.Threading.Tasks;

namespace PrivoDex.Core.Utilities
{
    public class UpdateChannelFeedItemIsPortraitHelper
    {
        public static Task UpdateChannelFeedItemIsPortrait(ChannelFeedItem item)
        {
            // The load is retried up to 3 times with a 300 ms delay. If it still fails, the
            // success callback never runs and the item is left unchanged.
            return ImageService.Instance.LoadUrl(item.ThumbnailUrl)
                .Retry(3, 300)
                .Success((information, result) =>
                {
                    // Only a thumbnail strictly taller than it is wide counts as portrait, so a
                    // square image is not portrait.
                    item.HasPortraitThumbnail = information.OriginalWidth < information.OriginalHeight;
                    // The cast avoids integer division. For example, 1080×1920 gives 0.5625 rather
                    // than 0.
                    item.ThumbnailAspectRatio = (double)information.OriginalWidth / information.OriginalHeight;
                })
                .PreloadAsync();
        }
    }
}
