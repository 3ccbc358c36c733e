/*
 * Edits a post as an ordered collection of content blocks, with one tracked text block supplying
 * Title. A new model starts with a single empty text block at order 0. The add methods append
 * image, media or text blocks at the next order index, and LoadFromContent replaces the collection
 * with editable copies of a loaded post's blocks. A Text change on the tracked block is forwarded
 * as a Title change notification, and the subscription is moved whenever LoadFromContent swaps the
 * tracked block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    public class SimplePostModel : MvxNotifyPropertyChanged, ISimplePostModel
    {
        /// <summary>
        /// The block whose Text supplies Title. The handler is attached to this block only, and it
        /// is moved when the field is reassigned.
        /// </summary>
        private ChannelFeedItemTextBlock _textBlock;

        public SimplePostModel()
        {
            // Order 0 starts the sequence that GetNextOrderIndex continues.
            _textBlock = new ChannelFeedItemTextBlock(Guid.NewGuid(), 0);
            var blocks = new MvxObservableCollection<ChannelFeedItemContentBlock> {_textBlock};
            ContentBlocks = blocks;

            _textBlock.PropertyChanged += TitleBlock_PropertyChanged;
        }

        ~SimplePostModel()
        {
            _textBlock.PropertyChanged -= TitleBlock_PropertyChanged;
        }

        public string Title => _textBlock.Text;

        public MvxObservableCollection<ChannelFeedItemContentBlock> ContentBlocks { get; }

        public void AddImageBlock(IMediaAttachment mediaAttachment)
        {
            var nextOrderIndex = GetNextOrderIndex();
            var imageBlock = new SimplePostImageBlock(Guid.NewGuid(), nextOrderIndex, mediaAttachment);
            ContentBlocks.Add(imageBlock);
        }

        public void AddMediaBlock(IMediaAttachment mediaAttachment)
        {
            var nextOrderIndex = GetNextOrderIndex();
            var videoBlock = new SimplePostMediaBlock(Guid.NewGuid(), nextOrderIndex, mediaAttachment);
            ContentBlocks.Add(videoBlock);
        }

        public void AddTextBlock()
        {
            var nextOrderIndex = GetNextOrderIndex();
            var textBlock = new ChannelFeedItemTextBlock(Guid.NewGuid(), nextOrderIndex);
            ContentBlocks.Add(textBlock);
        }

        /// <summary>
        /// Removing a block leaves the order indices of the remaining blocks unchanged, so gaps can
        /// appear. New blocks still follow the index of the last block.
        /// </summary>
        public void RemoveBlock(ChannelFeedItemContentBlock contentBlock)
        {
            ContentBlocks.Remove(contentBlock);
        }

        /// <summary>
        /// Builds a new block list from the content by converting each text, image and media block.
        /// Any other block type is skipped.
        /// </summary>
        public void LoadFromContent(ChannelFeedItemContent content)
        {
            var contentBlocks = new List<ChannelFeedItemContentBlock>();

            foreach (var contentBlock in content.Blocks)
            {
                switch (contentBlock)
                {
                    case ChannelFeedItemTextBlock textBlock:
                        // Each text block becomes the new title block, and the handler moves from
                        // the previous block to the copy. With several text blocks, the last one
                        // ends up supplying Title. HTML tags are stripped from the copied text.
                        _textBlock.PropertyChanged -= TitleBlock_PropertyChanged;
                        _textBlock = new ChannelFeedItemTextBlock(textBlock.Id, textBlock.OrderIndex)
                        {
                            Text = textBlock.Text.StripHtmlTags()
                        };
                        _textBlock.PropertyChanged += TitleBlock_PropertyChanged;

                        contentBlocks.Add(_textBlock);
                        break;
                    case ChannelFeedItemImageBlock imageBlock:
                        // Wraps the remote image in a Photo attachment already marked Complete.
                        // The image id and URL are used for both the source and the thumbnail.
                        var fileDownloadImageBlockImageMediaAttachment = new MediaAttachment(
                            MediaPickerMediaType.Photo, null)
                        {
                            RemoteSourceId = imageBlock.ImageSourceId,
                            RemoteSourceThumbnailSourceId = imageBlock.ImageSourceId,
                            RemoteSourceThumbnailUrl = imageBlock.ImageSourceUrl,
                            RemoteSourceUrl = imageBlock.ImageSourceUrl,
                            UploadState = MediaAttachmentUploadState.Complete
                        };

                        var imageMediaBlock = new SimplePostImageBlock(imageBlock.Id, imageBlock.OrderIndex,
                            fileDownloadImageBlockImageMediaAttachment)
                        {
                            ImageSourceId = imageBlock.ImageSourceId,
                            ImageSourceUrl = imageBlock.ImageSourceUrl
                        };

                        contentBlocks.Add(imageMediaBlock);
                        break;
                    case ChannelFeedItemMediaBlock mediaBlock:
                        // The video attachment uses the preview still as its thumbnail and is
                        // marked Complete. The block then copies every media field from the
                        // source.
                        var mediaAttachment = new MediaAttachment(MediaPickerMediaType.Video, null)
                        {
                            RemoteSourceId = mediaBlock.MediaSourceId,
                            RemoteSourceThumbnailSourceId = mediaBlock.PreviewStillImageSourceId,
                            RemoteSourceThumbnailUrl = mediaBlock.PreviewStillUrl,
                            RemoteSourceUrl = mediaBlock.MediaSourceUrl,
                            UploadState = MediaAttachmentUploadState.Complete
                        };

                        var videoBlock =
                            new SimplePostMediaBlock(mediaBlock.Id, mediaBlock.OrderIndex, mediaAttachment)
                            {
                                MediaSourceDuration = mediaBlock.MediaSourceDuration,
                                MediaSourceFormat = mediaBlock.MediaSourceFormat,
                                MediaSourceId = mediaBlock.MediaSourceId,
                                MediaSourceUrl = mediaBlock.MediaSourceUrl,
                                PreviewStillImageSourceId = mediaBlock.PreviewStillImageSourceId,
                                PreviewStillUrl = mediaBlock.PreviewStillUrl
                            };

                        contentBlocks.Add(videoBlock);
                        break;
                }
            }

            // If the content yields no convertible blocks, the existing blocks, including the
            // title block, are left untouched.
            if (contentBlocks.Any())
            {
                // The loaded order indices are kept, so later additions continue from the last
                // loaded block's index.
                ContentBlocks.ReplaceWith(contentBlocks);
            }
        }

        private int GetNextOrderIndex()
        {
            // Takes the last block's index plus one, or 0 when the collection is empty; after
            // blocks 0, 1 and 2, the next index is 3. It uses the last block's index, not the
            // highest index present.
            return ContentBlocks.LastOrDefault()?.OrderIndex + 1 ?? 0;
        }

        private void TitleBlock_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Text change on the title block is forwarded as a Title change.
            if (e.PropertyName.Equals("Text"))
            {
                RaisePropertyChanged(() => Title);
            }
        }
    }
}
