/*
 * Copies feed item content blocks, and wraps a block together with the view model it is edited
 * under as a data context for a simple or an advanced post.
 */
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Extensions
{
    public static class ChannelFeedItemContentBlockExtensions
    {
        /// <summary>
        /// Only a title block gets a new instance. Any other block, or null, comes back as the same
        /// reference, so edits to the result also change the original.
        /// </summary>
        public static ChannelFeedItemContentBlock Clone(this ChannelFeedItemContentBlock block)
        {
            return block switch
            {
                ChannelFeedItemTitleBlock titleBlock => titleBlock.Clone(),
                var _ => block
            };
        }

        /// <summary>
        /// Copies the values into a new block with the same Id. Text is filled from UnwrappedText,
        /// and OrderIndex is set both through the constructor and again in the initializer.
        /// </summary>
        public static ChannelFeedItemTitleBlock Clone(this ChannelFeedItemTitleBlock titleBlock)
        {
            return new ChannelFeedItemTitleBlock(titleBlock.Id, titleBlock.OrderIndex)
            {
                AuthorAvatarUrl = titleBlock.AuthorAvatarUrl,
                AuthorName = titleBlock.AuthorName,
                AuthorUserId = titleBlock.AuthorUserId,
                IsAuthorAvailable = titleBlock.IsAuthorAvailable,
                OrderIndex = titleBlock.OrderIndex,
                ShowAuthorProfileCommand = titleBlock.ShowAuthorProfileCommand,
                Text = titleBlock.UnwrappedText,
                TextAlignment = titleBlock.TextAlignment,
            };
        }

        /// <summary>
        /// Makes a new data context on every call and passes the block and view model to it
        /// unchanged.
        /// </summary>
        public static ISimplePostContentBlockDataContext<TContentBlock> ToSimplePostContentBlockDataContext<TContentBlock>(this TContentBlock contentBlock, ISimplePostDataViewModel viewModel) where TContentBlock: ChannelFeedItemContentBlock =>
            new SimplePostContentBlockDataContext<TContentBlock>(viewModel, contentBlock);

        public static IAdvancedPostContentBlockDataContext<TContentBlock> ToAdvancedPostContentBlockDataContext<TContentBlock>(this TContentBlock contentBlock, IAdvancedPostToolkitViewModel viewModel) where TContentBlock: ChannelFeedItemContentBlock =>
            new AdvancedPostContentBlockDataContext<TContentBlock>(viewModel, contentBlock);
    }
}
