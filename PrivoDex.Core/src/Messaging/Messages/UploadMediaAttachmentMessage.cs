using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Upload media to the storage repository.
    /// </summary>
    public class UploadMediaAttachmentMessage
    {
        public UploadMediaAttachmentMessage(IMediaAttachment mediaAttachment)
        {
            MediaAttachment = mediaAttachment;
        }

        public IMediaAttachment MediaAttachment { get; }
    }
}
