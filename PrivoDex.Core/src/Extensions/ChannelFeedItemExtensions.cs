/*
 * Each method only works out an orientation flag and a width-to-height ratio, and
 * CompatibleAspectRatioUtility picks the result from them.
 */
using FFImageLoading.Args;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Extensions
{
    // Snaps a feed item thumbnail, or a just-loaded image, to the nearest aspect ratio a feed cell supports.
    public static class ChannelFeedItemExtensions
    {
        public static string GetPreviewThumbnailCompatibleAspectRatioAsString(this ChannelFeedItem item)
        {
            return CompatibleAspectRatioUtility.GetCompatibleAspectRatioAsString(item.HasPortraitThumbnail, item.ThumbnailAspectRatio);
        }

        public static string GetPreviewThumbnailCompatibleAspectRatioAsString(this SuccessEventArgs e)
        {
            var info = e.ImageInformation;
            // Portrait means strictly taller than wide, so a square image counts as landscape:
            // 1080x1920 gives true and 0.5625. The double cast keeps the division from truncating
            // to 0.
            return CompatibleAspectRatioUtility.GetCompatibleAspectRatioAsString(info.OriginalWidth < info.OriginalHeight, (double)info.OriginalWidth / info.OriginalHeight);
        }

        public static double GetPreviewThumbnailCompatibleAspectRatioAsDecimal(this SuccessEventArgs e)
        {
            var info = e.ImageInformation;
            return CompatibleAspectRatioUtility.GetCompatibleAspectRatioAsDecimal(info.OriginalWidth < info.OriginalHeight, (double)info.OriginalWidth / info.OriginalHeight);
        }
    }
}
