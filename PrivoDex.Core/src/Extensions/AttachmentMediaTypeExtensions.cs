/*
 * Maps a media attachment type to the matching post-to-feed type, so Video, Image and Document
 * carry over by name.
 */
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Extensions
{
    public static class AttachmentMediaTypeExtensions
    {
        public static PostToFeedType ToPostToFeedType(this MediaAttachmentType attachmentMediaType)
        {
            switch(attachmentMediaType)
            {
                case MediaAttachmentType.Video:
                    return PostToFeedType.Video;
                case MediaAttachmentType.Image:
                    return PostToFeedType.Image;
                case MediaAttachmentType.Document:
                    return PostToFeedType.Document;
                    
                // Any other attachment type, including a value outside the enum, falls back to
                // Default instead of throwing.
                default: return PostToFeedType.Default;
            }
        }
    }
}
