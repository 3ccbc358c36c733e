/*
 * Holds the editable content of a block-based post as an observable, ordered list of content
 * blocks, which starts out holding a single title block. The Add methods append new text, image,
 * video or button blocks, each given an order index one past the last block's. LoadFromContent
 * rebuilds the list from existing content, copying the known block types into editable instances.
 * The model keeps a direct reference to the current title block and listens to its changes, so
 * Title reads from that block and raises its own change notification when the title text changes.
 */
using System;
using System.ComponentModel;

using MvvmCross.Commands;
using MvvmCross.ViewModels;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Models
{
    public class AdvancedPostModel : MvxNotifyPropertyChanged, IAdvancedPostModel
    {
        /// <summary>
        /// The title block shown in ContentBlocks; LoadFromContent replaces it when loaded content
        /// has a title, so each reassignment must move the PropertyChanged subscription along with
        /// it.
        /// </summary>
        private ChannelFeedItemTitleBlock _titleBlock;

        public AdvancedPostModel()
        {
            // The title block takes order index 0, so blocks added afterwards get 1, 2 and so on
            // from GetNextOrderIndex.
            _titleBlock = new ChannelFeedItemTitleBlock(Guid.NewGuid(), 0, true)
            {
                TextAlignment = "left"
            };

            ContentBlocks = new MvxObservableCollection<ChannelFeedItemContentBlock>
            {
                _titleBlock
            };

            // Subscribing here lets edits to the title text surface as Title changes on this
            // model.
            _titleBlock.PropertyChanged += TitleBlock_PropertyChanged;
        }

        /// <summary>
        /// Caption for the editing page; AdvancedPostViewModel copies it into its own Title during
        /// Initialize.
        /// </summary>
        public string PageTitle { get; set; }

        ~AdvancedPostModel()
        {
            _titleBlock.PropertyChanged -= TitleBlock_PropertyChanged;
        }

        #region Properties
        /// <summary>
        /// Read-only view of the title block's text; change notifications come from
        /// TitleBlock_PropertyChanged, since there is no setter here.
        /// </summary>
        public string Title
        {
            get => _titleBlock.Text;
        }

        public MvxObservableCollection<ChannelFeedItemContentBlock> ContentBlocks { get; }
        #endregion

        #region Public Methods
        public void AddButtonBlock()
        {
            var nextOrderIndex = GetNextOrderIndex();
            var buttonBlock = new ChannelFeedItemButtonBlock(Guid.NewGuid(), nextOrderIndex);
            ContentBlocks.Add(buttonBlock);
        }

        /// <summary>
        /// The AdvancedPostImageBlock constructor throws if the attachment is not an image; new
        /// image blocks and their captions start centred.
        /// </summary>
        public void AddImageBlock(IMediaAttachment mediaAttachment)
        {
            var nextOrderIndex = GetNextOrderIndex();
            var imageBlock = new AdvancedPostImageBlock(Guid.NewGuid(), nextOrderIndex, mediaAttachment)
            {
                Alignment = "center",
                CaptionAlignment = "center"
            };
            ContentBlocks.Add(imageBlock);
        }

        /// <summary>
        /// The AdvancedPostMediaBlock constructor throws if the attachment is not a video; the
        /// caption starts centred.
        /// </summary>
        public void AddMediaBlock(IMediaAttachment mediaAttachment)
        {
            var nextOrderIndex = GetNextOrderIndex();
            var mediaBlock = new AdvancedPostMediaBlock(Guid.NewGuid(), nextOrderIndex, mediaAttachment)
            {
                CaptionAlignment = "center"
            };
            ContentBlocks.Add(mediaBlock);
        }

        public void AddTextBlock()
        {
            var nextOrderIndex = GetNextOrderIndex();
            var textBlock = new ChannelFeedItemTextBlock(Guid.NewGuid(), nextOrderIndex);
            ContentBlocks.Add(textBlock);
        }

        /// <summary>
        /// Remaining blocks keep their order indices, so gaps stay and later additions continue
        /// from whichever block is last.
        /// </summary>
        public void RemoveBlock(ChannelFeedItemContentBlock contentBlock)
        {
            ContentBlocks.Remove(contentBlock);
        }

        /// <summary>
        /// Each loaded block becomes an editable copy with the same id and order index, so the
        /// edited post keeps the original block identities.
        /// </summary>
        public void LoadFromContent(ChannelFeedItemContent content)
        {
            var contentBlocks = new List<ChannelFeedItemContentBlock>();
            foreach (var block in content.Blocks)
            {
                // Title blocks need to be handled differently because we keep a direct reference
                // to the actual title block for updating
                if (block is ChannelFeedItemTitleBlock titleBlock)
                {
                    // Detach from the old title block before replacing it so it stops raising
                    // Title changes; the new one takes the loaded block's unwrapped text.
                    _titleBlock.PropertyChanged -= TitleBlock_PropertyChanged;
                    _titleBlock = new ChannelFeedItemTitleBlock(titleBlock.Id, titleBlock.OrderIndex, true)
                    {
                        Text = titleBlock.UnwrappedText,
                        TextAlignment = titleBlock.TextAlignment
                    };
                    _titleBlock.PropertyChanged += TitleBlock_PropertyChanged;
                    contentBlocks.Add(_titleBlock);
                }
                else if (block is ChannelFeedItemTextBlock textBlock)
                {
                    var newTextBlock = new ChannelFeedItemTextBlock(textBlock.Id, textBlock.OrderIndex)
                    {
                        Text = textBlock.Text
                    };
                    contentBlocks.Add(newTextBlock);
                }
                else if (block is ChannelFeedItemImageBlock imageBlock)
                {
                    // Loaded images already have remote ids and urls, so the attachment is marked
                    // Complete and the same id and url fill both the source and thumbnail fields.
                    var mediaAttachment = new MediaAttachment(MediaPickerMediaType.Image, null)
                    {
                        RemoteSourceId = imageBlock.ImageSourceId,
                        RemoteSourceThumbnailSourceId = imageBlock.ImageSourceId,
                        RemoteSourceThumbnailUrl = imageBlock.ImageSourceUrl,
                        RemoteSourceUrl = imageBlock.ImageSourceUrl,
                        UploadState = MediaAttachmentUploadState.Complete
                    };
                    var newImageBlock = new AdvancedPostImageBlock(imageBlock.Id, imageBlock.OrderIndex, mediaAttachment)
                    {
                        Alignment = imageBlock.Alignment,
                        CaptionAlignment = imageBlock.CaptionAlignment,
                        CaptionText = imageBlock.CaptionText,
                        HasCaption = imageBlock.HasCaption,
                        HyperlinkUrl = imageBlock.HyperlinkUrl,
                        ImageSourceId = imageBlock.ImageSourceId,
                        ImageSourceUrl = imageBlock.ImageSourceUrl
                    };
                    contentBlocks.Add(newImageBlock);
                }
                else if (block is ChannelFeedItemMediaBlock mediaBlock)
                {
                    // For videos the thumbnail fields come from the preview still, while the
                    // source id and url point at the video itself.
                    var mediaAttachment = new MediaAttachment(MediaPickerMediaType.Video, null)
                    {
                        RemoteSourceId = mediaBlock.MediaSourceId,
                        RemoteSourceThumbnailSourceId = mediaBlock.PreviewStillImageSourceId,
                        RemoteSourceThumbnailUrl = mediaBlock.PreviewStillUrl,
                        RemoteSourceUrl = mediaBlock.MediaSourceUrl,
                        UploadState = MediaAttachmentUploadState.Complete
                    };
                    var newMediaBlock = new AdvancedPostMediaBlock(mediaBlock.Id, mediaBlock.OrderIndex, mediaAttachment)
                    {
                        CaptionAlignment = mediaBlock.CaptionAlignment,
                        CaptionText = mediaBlock.CaptionText,
                        HasCaption = mediaBlock.HasCaption,
                        MediaSourceDuration = mediaBlock.MediaSourceDuration,
                        MediaSourceFormat = mediaBlock.MediaSourceFormat,
                        MediaSourceId = mediaBlock.MediaSourceId,
                        MediaSourceUrl = mediaBlock.MediaSourceUrl,
                        PreviewStillImageSourceId = mediaBlock.PreviewStillImageSourceId,
                        PreviewStillUrl = mediaBlock.PreviewStillUrl
                    };
                    contentBlocks.Add(newMediaBlock);
                }
                else if (block is ChannelFeedItemButtonBlock buttonBlock)
                {
                    var newButtonBlock = new ChannelFeedItemButtonBlock(buttonBlock.Id, buttonBlock.OrderIndex)
                    {
                        ActionUrl = buttonBlock.ActionUrl,
                        Title = buttonBlock.Title,
                    };
                    contentBlocks.Add(newButtonBlock);
                }
                else
                {
                    // Block types not matched above are kept as the same instance rather than
                    // copied.
                    contentBlocks.Add(block);
                }

                ContentBlocks.ReplaceWith(contentBlocks);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For example, blocks with indices 0, 1, 4 give 5, because only the last block in the
        /// collection is read, not the largest index.
        /// </summary>
        private int GetNextOrderIndex()
        {
            // Returns one past the last block's order index, so an added block follows it;
            // 0 when the collection is empty.
            return (ContentBlocks.LastOrDefault()?.OrderIndex + 1) ?? 0;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Only Text changes are forwarded as Title; other title block changes, such as alignment,
        /// do not raise anything here.
        /// </summary>
        void TitleBlock_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ChannelFeedItemTitleBlock.Text)))
            {
                RaisePropertyChanged(() => Title);
                return;
            }
        }
        #endregion
    }
}
