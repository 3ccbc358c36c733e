/*
 * Image content block bound to a media attachment that must be an image. It listens to the
 * attachment so that when the attachment's remote id is set, ImageSourceId is updated to match.
 * The subscription is removed when the block is finalized.
 */
using System.ComponentModel;
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class AdvancedPostImageBlock : ChannelFeedItemImageBlock, IAdvancedPostMediaBlock
    {
        public AdvancedPostImageBlock(Guid blockId, int orderIndex, IMediaAttachment mediaAttachment)
            : base(blockId, orderIndex)
        {
            // Throws before subscribing, so a rejected attachment gets no handler attached.
            if (mediaAttachment.MediaType != MediaAttachmentType.Image)
            {
                throw new Exception("Wrong media type attachment. Expected Image");
            }

            MediaAttachment = mediaAttachment;
            MediaAttachment.PropertyChanged += MediaAttachment_PropertyChanged;
        }

        ~AdvancedPostImageBlock()
        {
            MediaAttachment.PropertyChanged -= MediaAttachment_PropertyChanged;
        }

        public IMediaAttachment MediaAttachment { get; }

        void MediaAttachment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the remote id is mirrored; other attachment changes leave the block unchanged.
            if (e.PropertyName.Equals("RemoteSourceId"))
            {
                ImageSourceId = MediaAttachment.RemoteSourceId;
                return;
            }
        }
    }
}
