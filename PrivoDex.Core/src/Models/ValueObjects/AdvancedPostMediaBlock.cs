/*
 * Video content block bound to a media attachment that must be a video. It listens to the
 * attachment and copies the remote id into MediaSourceId and the remote thumbnail id into
 * PreviewStillImageSourceId whenever either changes. The subscription is removed when the block is
 * finalized.
 */
using System;
using System.ComponentModel;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class AdvancedPostMediaBlock : ChannelFeedItemMediaBlock, IAdvancedPostMediaBlock
    {
        public AdvancedPostMediaBlock(Guid blockId, int orderIndex, IMediaAttachment mediaAttachment)
            : base(blockId, orderIndex)
        {
            // Throws before subscribing, so a rejected attachment gets no handler attached.
            if (mediaAttachment.MediaType != MediaAttachmentType.Video)
            {
                throw new Exception("Wrong media type attachment. Expected Video");
            }

            MediaAttachment = mediaAttachment;
            MediaAttachment.PropertyChanged += MediaAttachment_PropertyChanged;
        }

        ~AdvancedPostMediaBlock()
        {
            MediaAttachment.PropertyChanged -= MediaAttachment_PropertyChanged;
        }

        public IMediaAttachment MediaAttachment { get; }

        void MediaAttachment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("RemoteSourceId"))
            {
                MediaSourceId = MediaAttachment.RemoteSourceId;
                return;
            }

            // The thumbnail id is tracked separately, so the preview still can be set apart from
            // the video id.
            if (e.PropertyName.Equals("RemoteSourceThumbnailSourceId"))
            {
                PreviewStillImageSourceId = MediaAttachment.RemoteSourceThumbnailSourceId;
                return;
            }
        }
    }
}
