/*
 * An image block: caption, hyperlink and image source.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ImageBlockDTO
    {
        public string CaptionText { get; set; }
        public string HyperlinkUrl { get; set; }
        public ImageSourceDTO ImageSource { get; set; }
    }
}
