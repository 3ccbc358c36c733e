/*
 * Pairs a caption string with a media source object, adding no behavior.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class MediaBlockDTO
    {
        public string CaptionText { get; set; }
        public MediaBlockSourceDTO MediaSource { get; set; }
    }
}
