/*
 * Builds a video block from an attachment and keeps the block's media source id and preview still
 * image id in step with it. It does this by listening to the attachment's PropertyChanged events,
 * so ids set later on the attachment also reach the block.
 */
using System;
using System.ComponentModel;

namespace PrivoDex.Core.Models.ValueObjects
{
    // Video block of a simple post, tied to a media attachment whose remote ids it copies as they
    // change.
    public class SimplePostMediaBlock : ChannelFeedItemMediaBlock, ISimplePostMediaBlock, IAdvancedPostMediaBlock
    {
        public SimplePostMediaBlock(Guid blockId, int orderIndex, IMediaAttachment mediaAttachment) : base(blockId, orderIndex)
        {
            // Image and document attachments are refused here, before the handler is attached, so
            // a refused attachment keeps no reference to the block.
            if (mediaAttachment.MediaType != MediaAttachmentType.Video)
            {
                throw new Exception("Wrong media type attachment. Expected Video");
            }

            MediaAttachment = mediaAttachment;
            MediaAttachment.PropertyChanged += MediaAttachment_PropertyChanged;
        }

        ~SimplePostMediaBlock()
        {
            MediaAttachment.PropertyChanged -= MediaAttachment_PropertyChanged;
        }

        public IMediaAttachment MediaAttachment { get; }

        private void MediaAttachment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two property names are acted on; every other change on the attachment is
            // ignored.
            if (e.PropertyName.Equals(nameof(IMediaAttachment.RemoteSourceId)))
            {
                MediaSourceId = MediaAttachment.RemoteSourceId;
                return;
            }

            if (e.PropertyName.Equals(nameof(IMediaAttachment.RemoteSourceThumbnailSourceId)))
            {
                PreviewStillImageSourceId = MediaAttachment.RemoteSourceThumbnailSourceId;
            }
        }
    }
}
