/*
 * Holds the ordered list of content blocks for one feed item, keyed by that item's id. Helpers on
 * it hide the author on the title block, swap a block in place, or build a two-block error content
 * from localized resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.ApiLib.Localization;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ChannelFeedItemContent
    {
        public Guid ChannelFeedItemId { get; }

        /// <summary>
        /// Get-only and created as a List, which ReplaceBlock relies on when it casts. Blocks are
        /// added to this instance, as the collection initializer in CreateDefaultErrorContent does.
        /// </summary>
        public IList<ChannelFeedItemContentBlock> Blocks { get; } = new List<ChannelFeedItemContentBlock>();

        public ChannelFeedItemContent(Guid channelFeedItemId)
        {
            ChannelFeedItemId = channelFeedItemId;
        }

        public void HideUserAvatar()
        {
            // Matches the exact type only, so a subclass of ChannelFeedItemTitleBlock would be
            // skipped. Only the first match is changed, and with no title block nothing happens.
            var block = Blocks.FirstOrDefault(b => b.GetType() == typeof(ChannelFeedItemTitleBlock)) as ChannelFeedItemTitleBlock;
            if(block != null)
            {
                block.IsAuthorAvailable = false;
            }
        }

        public bool ReplaceBlock(Predicate<ChannelFeedItemContentBlock> predicate, ChannelFeedItemContentBlock replaceWith)
        {
            // The cast succeeds because Blocks is always the List created with this object.
            var list = Blocks as List<ChannelFeedItemContentBlock>;
            var index = list.FindIndex(predicate);
            if(index < 0)
            {
                return false;
            }

            // Removing and then inserting at the same index keeps the new block in the old one's
            // place, e.g. A,B,C with a predicate matching B becomes A,X,C and returns true. Only
            // the first match is replaced, and OrderIndex is not adjusted.
            list.RemoveAt(index);
            list.Insert(index, replaceWith);
            return true;
        }

        public static ChannelFeedItemContent CreateDefaultErrorContent(Guid channelFeedItemId)
        {

            return new ChannelFeedItemContent(channelFeedItemId)
            {
                Blocks =
                {
                    new ChannelFeedItemTextBlock(Guid.Empty, 0)
                    {
                        // Both blocks use Guid.Empty ids with order indexes 0 and 1; the title
                        // text is wrapped in an h2 element while the message is left as plain
                        // text.
                        Text = $"<h2>{LocalizationResources.UnableLoadChannelFeedItemContentErrorTitle}</h2>"
                    },
                    new ChannelFeedItemTextBlock(Guid.Empty, 1)
                    {
                        Text = LocalizationResources.UnableLoadChannelFeedItemContentErrorMessage
                    }
                }
            };
        }
    }
}
