/*
 * Converts feed content between transport and value-object forms: a batch of content pages plus
 * their channels becomes one ChannelFeedSearchResult holding feed items and flattened comments and
 * attachments, a page's blocks become a ChannelFeedItemContent, and that content can be turned
 * back into a ContentPageDTO. The search-result path runs each page through ToChannelFeedItem and
 * then GetComments, while the content path runs every block through TranslateBlock and then fills
 * the title block from page-level fields. Failures inside the guarded steps turn the affected
 * page, comment or content into null or a skip rather than propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Models.Translators
{
    public static class ContentPageDTOTranslator
    {
        /// <summary>
        /// Translates a ContentPageDTO into a <see cref="ChannelFeedSearchResult"/> Value Object.
        /// -
        /// This method returns a new value object instance on each invokation.
        /// </summary>
        /// <returns>A ChannelFeedSearchResult Value Object instance.</returns>
        public static ChannelFeedSearchResult TranslateChannelFeedSearchResult(ContentPageDTO contentPageDTO, Channel channel)
        {
            // Wraps the single page and channel in one-element lists so all overloads share the
            // list-based translation below.
            return TranslateChannelFeedSearchResult(new List<ContentPageDTO>
            {
                contentPageDTO
            }, new List<Channel>
            {
                channel
            });
        }

        /// <summary>
        /// Pages whose PublishDetails.ChannelId differs from channel.Id are dropped by the lookup
        /// in the list overload.
        /// </summary>
        public static ChannelFeedSearchResult TranslateChannelFeedSearchResult(IList<ContentPageDTO> contentPageDTOs, Channel channel)
        {
            return TranslateChannelFeedSearchResult(contentPageDTOs, new List<Channel>
            {
                channel
            });
        }

        public static ChannelFeedSearchResult TranslateChannelFeedSearchResult(this IList<ContentPageDTO> contentPageDTOs, IList<Channel> channels)
        {
            // ToDictionary throws ArgumentException if two channels share an Id, so the channels
            // passed in must be distinct.
            Dictionary<Guid, Channel> channelsWithIds = channels.ToDictionary(c => c.Id, c => c);
            List<ChannelFeedItem> tempChannelFeedItems = new List<ChannelFeedItem>();
            List<Comment> tempComments = new List<Comment>();
            List<CommentMediaAttachment> tempCommentAttachments = new List<CommentMediaAttachment>();

            // Output keeps the input page order; only pages that yield a feed item contribute
            // comments and attachments.
            foreach (ContentPageDTO contentPageDTO in contentPageDTOs)
            {
                // Pages published to a channel not in the list are skipped. This lookup sits
                // outside any try block, so a page with null PublishDetails throws out of the
                // whole translation instead of being skipped.
                if (channelsWithIds.TryGetValue(contentPageDTO.PublishDetails.ChannelId, out Channel channel))
                {
                    ChannelFeedItem channelFeedItem = ToChannelFeedItem(contentPageDTO, channel);

                    // ToChannelFeedItem returns null when building the item fails; the page's
                    // comments are then left out too, so the result never holds comments for a
                    // feed item it does not contain.
                    if (channelFeedItem != null)
                    {
                        tempChannelFeedItems.Add(channelFeedItem);

                        (List<Comment> comments, List<CommentMediaAttachment> commentMediaAttachments) = GetComments(contentPageDTO);
                        // Comments and attachments from all pages are flattened into single lists;
                        // GetComments passes each page's Id into its comments' translation.
                        tempComments.AddRange(comments);
                        tempCommentAttachments.AddRange(commentMediaAttachments);
                    }
                }
            }

            return new ChannelFeedSearchResult
            {
                ChannelFeedItems = tempChannelFeedItems,
                Comments = tempComments,
                CommentAttachments = tempCommentAttachments
            };
        }

        /// <summary>
        /// Recreated the original <see cref="ContentPageDTO"/> from a <see cref="ChannelFeedItemContent"/> value object.
        /// -
        /// This method is required for backward capability - see the corresponding ChannelFeedItemContent Value Object translation method.
        /// </summary>
        public static ContentPageDTO TranslateChannelFeedItemContentBack(ChannelFeedItemContent content)
        {
            // Only the Id and blocks are restored; Title is set by TranslateBlockBack when a title
            // block exists, and other page fields stay at their defaults.
            ContentPageDTO contentPageDTO = new ContentPageDTO
            {
                Id = content.ChannelFeedItemId,
                Blocks = new List<BlockDTO>()
            };

            // Blocks are appended in content order; file-source entries sharing a block Id merge
            // into one file BlockDTO, so the output can hold fewer blocks than the input.
            foreach (ChannelFeedItemContentBlock block in content.Blocks)
            {
                TranslateBlockBack(contentPageDTO, block);
            }

            return contentPageDTO;
        }

        /// <summary>
        /// Creates a new <see cref="ChannelFeedItemContent"/> Value Object and translates each block into the new Value Object.
        /// </summary>
        /// <returns>A new ChannelFeedItemContent Value Object instance.</returns>
        internal static ChannelFeedItemContent TranslateChannelFeedItemContent(ContentPageDTO contentPage)
        {
            // A null page, null Blocks or an empty block list yields null rather than an empty
            // content object.
            if (contentPage?.Blocks?.Any() != true)
            {
                return null;
            }

            ChannelFeedItemContent newContent = new ChannelFeedItemContent(contentPage.Id);

            foreach (BlockDTO item in contentPage.Blocks)
            {
                // TranslateBlock runs outside the try below, so a block whose type-specific DTO is
                // null throws to the caller rather than yielding null.
                TranslateBlock(newContent, item);
            }

            // Mix in additional, non-block data.
            try
            {
                // Matches the exact runtime type, not subclasses. SingleOrDefault throws
                // InvalidOperationException when two title blocks exist, which the catch turns
                // into a null result.
                ChannelFeedItemTitleBlock titleBlock = newContent.Blocks.SingleOrDefault(block => block.GetType() == typeof(ChannelFeedItemTitleBlock)) as ChannelFeedItemTitleBlock;

                if (titleBlock != null)
                {
                    // The title block from TranslateBlock carries only alignment; text and author
                    // come from the page, and a null Created or Created.By throws here and makes
                    // the whole content null.
                    titleBlock.Text = contentPage.Title;
                    titleBlock.AuthorUserId = contentPage.Created.By.Id;
                    titleBlock.AuthorName = contentPage.Created.By.Name;
                    titleBlock.AuthorAvatarUrl = contentPage.Created.By.ImageUrl;
                }

                return newContent;
            }
            catch
            {
                // A failure while mixing in page data discards the already-translated blocks as
                // well.
                return null;
            }
        }

        /// <summary>
        /// Reverses TranslateBlock for one block, appending a BlockDTO with the same Id and
        /// OrderIndex to dto.Blocks. Only Ids and user-entered fields are restored; URLs, sizes and
        /// other resolved source details are not. A block of an unrecognised type is still appended
        /// with Type left unset.
        /// </summary>
        private static void TranslateBlockBack(ContentPageDTO dto, ChannelFeedItemContentBlock block)
        {
            BlockDTO blockDTO = new BlockDTO
            {
                Id = block.Id,
                OrderIndex = block.OrderIndex
            };

            if (block is ChannelFeedItemTitleBlock titleBlock)
            {
                blockDTO.Type = BlockType.Title;
                blockDTO.TitleBlock = new TitleBlockDTO
                {
                    Title = titleBlock.UnwrappedText,
                    TitleAlignment = titleBlock.TextAlignment
                };
                // The page title is taken from the title block's UnwrappedText, so page and title
                // block carry the same text.
                dto.Title = titleBlock.UnwrappedText;
            }
            else if (block is ChannelFeedItemTextBlock textBlock)
            {
                blockDTO.Type = BlockType.Text;
                blockDTO.TextBlock = new TextBlockDTO
                {
                    Text = textBlock.Text
                };
            }
            else if (block is ChannelFeedItemImageBlock imageBlock)
            {
                blockDTO.Type = BlockType.Image;
                blockDTO.ImageBlock = new ImageBlockDTO { CaptionText = imageBlock.CaptionText, HyperlinkUrl = imageBlock.HyperlinkUrl };
                // A Guid.Empty source Id means no image, so ImageSource stays null instead of
                // pointing at an empty Id.
                if (!imageBlock.ImageSourceId.Equals(Guid.Empty))
                {
                    blockDTO.ImageBlock.ImageSource = new ImageSourceDTO
                    {
                        Id = imageBlock.ImageSourceId
                    };
                }
            }
            else if (block is ChannelFeedItemMediaBlock mediaBlock)
            {
                blockDTO.Type = BlockType.Media;
                blockDTO.MediaBlock = new MediaBlockDTO { CaptionText = mediaBlock.CaptionText };
                // The preview still nests under MediaSource, so it is restored only when the media
                // source is; TranslateBlock stores Guid.Empty for a missing preview, which the
                // inner check looks for.
                if (!mediaBlock.MediaSourceId.Equals(Guid.Empty))
                {
                    blockDTO.MediaBlock.MediaSource = new MediaBlockSourceDTO
                    {
                        Id = mediaBlock.MediaSourceId,
                    };
                    if (!mediaBlock.PreviewStillImageSourceId.Equals(Guid.Empty))
                    {
                        blockDTO.MediaBlock.MediaSource.PreviewStillSource = new ImageSourceDTO
                        {
                            Id = mediaBlock.PreviewStillImageSourceId
                        };
                    }
                }
            }
            else if (block is ChannelFeedItemFileBlockSource fileBlockSource)
            {
                FileBlockSourceDTO file = new FileBlockSourceDTO
                {
                    Id = fileBlockSource.FileSourceId,
                    Title = fileBlockSource.FileSourceTitle
                };

                // TranslateBlock splits one file block into one entry per file, each with the
                // parent's Id; here they regroup. E.g. file block X with files A and B gives two
                // entries with Id X: the first creates a File BlockDTO holding A, the second finds
                // it and appends B. Only each file's Id and Title are restored.
                BlockDTO fileBlocKDTO = dto.Blocks.FirstOrDefault(b => b.Id.Equals(fileBlockSource.Id));
                if (fileBlocKDTO != null)
                {
                    fileBlocKDTO.FileBlock.FileBlockSources.Add(file);
                    // Returning keeps the merged entry from being added again as a separate block.
                    return;
                }
                else
                {
                    blockDTO.Type = BlockType.File;
                    blockDTO.FileBlock = new FileBlockDTO
                    {
                        FileBlockSources = new List<FileBlockSourceDTO>
                        {
                            file
                        }
                    };
                }
            }
            else if (block is ChannelFeedItemDividerBlock)
            {
                blockDTO.Type = BlockType.Divider;
            }
            else if (block is ChannelFeedItemButtonBlock buttonBlock)
            {
                blockDTO.Type = BlockType.Button;
                blockDTO.ButtonBlock = new ButtonBlockDTO
                {
                    Title = buttonBlock.Title,
                    ActionUrl = buttonBlock.ActionUrl
                };
            }

            // Reached by every branch except a merged file source, including unknown block types.
            dto.Blocks.Add(blockDTO);
        }

        /// <summary>
        /// Turns one BlockDTO into zero or more content blocks by its Type string, keeping Id and
        /// OrderIndex. Blocks with nothing to show (empty text, no file sources, no full image URL,
        /// no media stream) and unknown types are dropped; the matched type's DTO must be non-null
        /// or this throws.
        /// </summary>
        private static void TranslateBlock(ChannelFeedItemContent content, BlockDTO item)
        {
            // Cases compare against the BlockType constants with ordinal, case-sensitive string
            // equality.
            switch (item.Type)
            {
                case BlockType.Title:
                    // Title text is not copied here; TranslateChannelFeedItemContent fills it from
                    // the page title afterwards.
                    var titleBlock = new ChannelFeedItemTitleBlock(item.Id, item.OrderIndex)
                    {
                        TextAlignment = item.TitleBlock.TitleAlignment
                    };
                    content.Blocks.Add(titleBlock);
                    return;
                case BlockType.Text:
                    TextBlockDTO textBlock = item.TextBlock;
                    if (string.IsNullOrEmpty(textBlock.Text))
                    {
                        return;
                    }
                    content.Blocks.Add(new ChannelFeedItemTextBlock(item.Id, item.OrderIndex) { Text = textBlock.Text });
                    return;
                case BlockType.File:
                    FileBlockDTO fileBlock = item.FileBlock;
                    if (fileBlock.FileBlockSources?.Any() != true)
                    {
                        return;
                    }
                    // Each file becomes its own block sharing item.Id and item.OrderIndex;
                    // TranslateBlockBack relies on that shared Id to merge them again.
                    foreach (FileBlockSourceDTO fileBlockSource in fileBlock.FileBlockSources)
                    {
                        content.Blocks.Add(new ChannelFeedItemFileBlockSource(item.Id, item.OrderIndex)
                        {
                            FileSourceId = fileBlockSource.Id,
                            FileSourceSize = fileBlockSource.Size,
                            FileSourceTitle = fileBlockSource.Title,
                            FileSourceExtension = fileBlockSource.Extension,
                            FileSourceUrl = fileBlockSource.Url
                        });
                    }
                    return;
                case BlockType.Image:
                    ImageBlockDTO imageBlock = item.ImageBlock;
                    // Uses the full-size rendition's URL; an image without a source or full
                    // rendition is dropped.
                    string imageUrl = imageBlock.ImageSource?.GetFull()?.Url;
                    if (imageUrl == null)
                    {
                        return;
                    }
                    content.Blocks.Add(new ChannelFeedItemImageBlock(item.Id, item.OrderIndex)
                    {
                        ImageSourceId = imageBlock.ImageSource.Id,
                        ImageSourceUrl = imageUrl,
                        CaptionText = imageBlock.CaptionText,
                        HasCaption = !string.IsNullOrEmpty(imageBlock.CaptionText),
                        HyperlinkUrl = imageBlock.HyperlinkUrl
                    });
                    return;
                case BlockType.Media:
                    MediaBlockDTO mediaBlock = item.MediaBlock;
                    // Uses the largest stream; without one the block is dropped even if a preview
                    // still exists.
                    MediaSourceStreamDTO mediaSourceStream = mediaBlock.MediaSource?.GetLargestMediaSourceStream();
                    if (mediaSourceStream == null)
                    {
                        return;
                    }
                    content.Blocks.Add(new ChannelFeedItemMediaBlock(item.Id, item.OrderIndex)
                    {
                        PreviewStillImageSourceId = mediaBlock.MediaSource.PreviewStillSource?.Id ?? default,
                        PreviewStillUrl = mediaBlock.MediaSource.PreviewStillSource?.GetFull()?.Url,
                        MediaSourceId = mediaBlock.MediaSource.Id,
                        MediaSourceUrl = mediaSourceStream.Url,
                        MediaSourceDuration = mediaBlock.MediaSource.Duration,
                        MediaSourceFormat = mediaBlock.MediaSource.Format,
                        CaptionText = mediaBlock.CaptionText,
                        HasCaption = !string.IsNullOrEmpty(mediaBlock.CaptionText)
                    });
                    return;
                case BlockType.Divider:
                    content.Blocks.Add(new ChannelFeedItemDividerBlock(item.Id, item.OrderIndex));
                    return;
                case BlockType.Button:
                    ButtonBlockDTO buttonBlock = item.ButtonBlock;
                    content.Blocks.Add(new ChannelFeedItemButtonBlock(item.Id, item.OrderIndex)
                    {
                        Title = buttonBlock.Title,
                        ActionUrl = buttonBlock.ActionUrl
                    });
                    return;
                // Unknown block types produce no content block.
                default:
                    return;
            }
        }

        /// <summary>
        /// Any exception while building the item, such as a null PublishDetails or Created, is
        /// caught and yields null, which drops the page from the search result.
        /// </summary>
        private static ChannelFeedItem ToChannelFeedItem(this ContentPageDTO contentPageDTO, Channel channel)
        {
            try
            {
                // The title is stripped of HTML; the preview image falls back from the largest
                // thumbnail's URL to the channel icon, and that value and the published date,
                // relabelled as UTC by SpecifyKind without shifting the time, are each passed
                // twice. Like and unlike user lists stay null when the page has no responses.
                // CommentCount counts each top-level comment plus its replies, e.g. two comments
                // with three and zero replies give (1+3)+(1+0) = 5, and is 0 when Comments is
                // null.
                return new ChannelFeedItem(
                    contentPageDTO.Id,
                    contentPageDTO.AccountId,
                    channel.Id,
                    channel.Name,
                    channel.IconUrl,
                    HtmlParsingUtils.StripHtmlTags(contentPageDTO.Title),
                    contentPageDTO.PreviewImageSource?.GetLargestThumbnail()?.Url ?? channel.IconUrl,
                    contentPageDTO.HasPlayableMedia,
                    contentPageDTO.TotalPlayableMediaDuration,
                    DateTime.SpecifyKind(contentPageDTO.PublishDetails.PublishedDate, DateTimeKind.Utc),
                    contentPageDTO.PublishDetails.IsHighPriority,
                    contentPageDTO.PreviewImageSource?.GetLargestThumbnail()?.Url ?? channel.IconUrl,
                    DateTime.SpecifyKind(contentPageDTO.PublishDetails.PublishedDate, DateTimeKind.Utc),
                    contentPageDTO.Created.By.Id,
                    contentPageDTO.Created.By.Name,
                    contentPageDTO.Created.By.ImageUrl,
                    contentPageDTO.AppShareCode,
                    contentPageDTO.PublishDetails.IsForcedPopup,
                    contentPageDTO.PublishDetails.PublishedWithNotification
                )
                {
                    IsBookmarked = contentPageDTO.IsBookmarked,
                    IsLiked = contentPageDTO.LikedByMe,
                    IsUnliked = contentPageDTO.UnlikedByMe,
                    LikeCount = contentPageDTO.LikeCount,
                    LikeUsers = contentPageDTO.PositiveAvailabilityResponses?.Select(u => new User(u.Id, contentPageDTO.AccountId)
                    {
                        ProfilePictureUrl = u.ImageUrl,
                        Name = u.Name,
                        Email = u.Email
                    }).ToList(),
                    UnlikeCount = contentPageDTO.UnlikeCount,
                    UnlikeUsers = contentPageDTO.NegativeAvailabilityResponses?.Select(u => new User(u.Id, contentPageDTO.AccountId)
                    {
                        ProfilePictureUrl = u.ImageUrl,
                        Name = u.Name,
                        Email = u.Email
                    }).ToList(),
                    CommentCount = contentPageDTO.Comments?.Aggregate(0, (count, comment) => count + 1 + (comment.CommentReplies?.Count ?? 0)) ?? 0
                };
            }
            catch
            {
                // Swallowing the failure keeps one malformed page from aborting the whole batch.
                return null;
            }
        }

        /// <summary>
        /// Flattens a page's comments and their replies into one list, translating each with the
        /// page Id, and collects their media attachments alongside; two empty lists come back when
        /// Comments is null.
        /// </summary>
        private static Tuple<List<Comment>, List<CommentMediaAttachment>> GetComments(this ContentPageDTO contentPageDTO)
        {
            List<Comment> tempComments = new List<Comment>();
            List<CommentMediaAttachment> tempCommentAttachments = new List<CommentMediaAttachment>();

            if (contentPageDTO.Comments == null)
            {
                return new Tuple<List<Comment>, List<CommentMediaAttachment>>(tempComments, tempCommentAttachments);
            }

            foreach (CommentDTO commentDTO in contentPageDTO.Comments)
            {
                // Attachments and comment are both translated before either is added, so a failure
                // in either leaves no partial entry.
                try
                {
                    List<CommentMediaAttachment> attachments = CommentDTOTranslator.TranslateAttachments(commentDTO);
                    Comment comment = CommentDTOTranslator.Translate(commentDTO, contentPageDTO.Id);

                    tempCommentAttachments.AddRange(attachments);
                    tempComments.Add(comment);
                }
                catch
                {
                    // A failed top-level comment also skips all its replies.
                    continue;
                }

                if (commentDTO.CommentReplies == null)
                {
                    continue;
                }

                // Replies join the same flat list right after their parent; a failing reply is
                // skipped without affecting its siblings.
                foreach (CommentDTO reply in commentDTO.CommentReplies)
                {
                    try
                    {
                        List<CommentMediaAttachment> attachments = CommentDTOTranslator.TranslateAttachments(reply);
                        Comment comment = CommentDTOTranslator.Translate(reply, contentPageDTO.Id);

                        tempCommentAttachments.AddRange(attachments);
                        tempComments.Add(comment);
                    }
                    catch
                    {
                    }
                }
            }

            return new Tuple<List<Comment>, List<CommentMediaAttachment>>(tempComments, tempCommentAttachments);
        }

        /// <summary>
        /// Type values a BlockDTO may carry; TranslateBlock matches on them and TranslateBlockBack
        /// writes them.
        /// </summary>
        private static class BlockType
        {
            public const string Title = "titleBlock";
            public const string Text = "textBlock";
            public const string Media = "mediaBlock";
            public const string Image = "imageBlock";
            public const string File = "fileBlock";
            public const string Divider = "dividerBlock";
            public const string Button = "buttonBlock";
        }
    }
}
