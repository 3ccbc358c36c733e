/*
 * Wraps a picked image attachment as an image content block, so one object serves as both the
 * post's upload item and the block that references it. It listens to the attachment's change
 * notifications and copies the remote source id into ImageSourceId once the attachment reports it.
 * The finalizer removes that subscription.
 */
using System;
using System.ComponentModel;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class SimplePostImageBlock : ChannelFeedItemImageBlock, ISimplePostMediaBlock, IAdvancedPostMediaBlock
    {
        public SimplePostImageBlock(Guid blockId, int orderIndex, IMediaAttachment mediaAttachment) : base(blockId, orderIndex)
        {
            // Only image attachments are accepted: a video attachment throws here, and a null
            // attachment throws when MediaType is read.
            if(mediaAttachment.MediaType != MediaAttachmentType.Image)
            {
                throw new Exception("Wrong media type attachment. Expected Image");
            }

            MediaAttachment = mediaAttachment;
            // Only later changes are copied, so ImageSourceId keeps its default until the
            // attachment raises RemoteSourceId.
            MediaAttachment.PropertyChanged += MediaAttachment_PropertyChanged;
        }

        ~SimplePostImageBlock()
        {
            MediaAttachment.PropertyChanged -= MediaAttachment_PropertyChanged;
        }

        public IMediaAttachment MediaAttachment { get;  }

        private void MediaAttachment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property name, such as upload progress or URL changes, is ignored.
            if (e.PropertyName.Equals(nameof(IMediaAttachment.RemoteSourceId)))
            {
                this.ImageSourceId = MediaAttachment.RemoteSourceId;
                return;
            }
        }
    }
}
