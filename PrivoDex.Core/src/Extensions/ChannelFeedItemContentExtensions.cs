using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Extensions
{
    public static class ChannelFeedItemContentExtensions
    {
        // Loads the content's block images into the image cache so the page shows them at once;
        // an image that fails to load is left to the block view.
        public static Task PreloadContentImages(this ChannelFeedItemContent content)
        {
            if (content == null)
            {
                return Task.CompletedTask;
            }

            var urls = new List<string>();
            foreach (var block in content.Blocks)
            {
                if (block is ChannelFeedItemImageBlock imageBlock) urls.Add(imageBlock.ImageSourceUrl);
                else if (block is ChannelFeedItemMediaBlock mediaBlock) urls.Add(mediaBlock.PreviewStillUrl);
            }

            return Task.WhenAll(urls.Where(url => !string.IsNullOrEmpty(url)).Distinct().Select(PreloadImage));
        }

        private static async Task PreloadImage(string url)
        {
            try
            {
                await ImageService.Instance.LoadUrl(url).PreloadAsync();
            }
            catch
            {
                // ignored
            }
        }
    }
}
