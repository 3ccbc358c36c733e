/*
 * Holds a shared link's title, address and preview image URL as plain settable properties.
 */
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Core.Models
{
    public class LinkShareMetadata : ILinkShareMetadata
    {
        public string Title { get; set; }

        public string Url { get; set; }

        public string ImageUrl { get; set; }
    }
}
