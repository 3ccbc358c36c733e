/*
 * Maps feed content blocks to Android views by the block's runtime type, for reading a feed item
 * and for editing a post. Reading inflates each block's layout through its own binding context and
 * then assigns a data context that wraps the block and the item view model. Editing loads a
 * dedicated editor view and sets its DataContext, mostly through the block's
 * ToAdvancedPostContentBlockDataContext extension. An unrecognised block type yields a bare View
 * rather than an exception.
 */
using System;

using Android.Content;
using Android.Views;

using Java.Lang;

using PrivoDex.AutomationLib;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Views.Renderers;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views.Base;

namespace PrivoDex.Droid.Extensions
{
    /// <summary>
    /// Both methods test the block's runtime type in a fixed order, and the first matching branch
    /// wins, so a block matching several tested types takes the earlier branch.
    /// </summary>
    public static class ChannelFeedItemContentBlockExtensions
    {
        /// <summary>
        /// Inflates the layout for a feed content block and binds it to a matching data context.
        /// </summary>
        public static View ToBlockView(this ChannelFeedItemContentBlock block, Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, IChannelFeedItemContentViewModel viewModel)
        {
            // Every branch assigns both view and dataContext, so the shared steps after the chain
            // can use them unconditionally.
            View view;
            object dataContext;
            // A new binding context for each call means each block view binds on its own, and the
            // DataContext set below reaches only the bindings inflated through it.
            var bindingContext = new MvxAndroidBindingContext(context, layoutInflaterHolder);
            if (block is ChannelFeedItemTitleBlock titleBlock)
            {
                // Inflated without a parent, so the returned view is not yet attached to any
                // container.
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemTitleBlockView, null);
                dataContext = new ChannelFeedItemTitleBlockDataContext(titleBlock, viewModel);
            }
            else if (block is ChannelFeedItemTextBlock textBlock)
            {
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemTextBlockView, null);
                // Text, image and divider blocks share the generic data context typed to their
                // block; title, media, file and button blocks have dedicated ones.
                dataContext = new ChannelFeedItemContentBlockDataContext<ChannelFeedItemTextBlock>(textBlock, viewModel);
            }
            else if (block is ChannelFeedItemMediaBlock mediaBlock)
            {
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemMediaBlockView, null);
                // Each media block gets its own video player instance.
                dataContext = new ChannelFeedItemMediaBlockDataContext(mediaBlock, viewModel, new VideoPlayer());
            }
            else if (block is ChannelFeedItemImageBlock imageBlock)
            {
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemImageBlockView, null);
                dataContext = new ChannelFeedItemContentBlockDataContext<ChannelFeedItemImageBlock>(imageBlock, viewModel);
            }
            else if (block is ChannelFeedItemFileBlockSource fileBlockSource)
            {
                // A file block is matched by the ChannelFeedItemFileBlockSource type.
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemFileBlockView, null);
                dataContext = new ChannelFeedItemFileBlockDataContext(fileBlockSource, viewModel);
            }
            else if (block is ChannelFeedItemDividerBlock dividerBlock)
            {
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemDividerBlockView, null);
                dataContext = new ChannelFeedItemContentBlockDataContext<ChannelFeedItemDividerBlock>(dividerBlock, viewModel);
            }
            else if (block is ChannelFeedItemButtonBlock buttonBlock)
            {
                view = bindingContext.BindingInflate(Resource.Layout.ChannelFeedItemButtonBlockView, null);
                dataContext = new ChannelFeedItemButtonBlockDataContext(buttonBlock, viewModel);
            }
            else
            {
                // An unrecognised block gets an empty View with no inflated layout, so the data
                // context set below has no bindings to drive.
                view = new View(context);
                dataContext = new ChannelFeedItemContentBlockDataContext<ChannelFeedItemContentBlock>(block, viewModel);
            }

            // The data context is set after inflation so the bindings declared in the layout pick
            // it up.
            bindingContext.DataContext = dataContext;

            // Every block view gets the same automation id, which UI tests use to find the detail
            // view.
            view.ContentDescriptionFormatted = new Java.Lang.String(AutomationIds.ChannelFeedItemDetailView);
            return view;
        }

        /// <summary>
        /// Builds editor views for advanced posts; only title, text, image, media and button blocks
        /// get an editor, and any other block becomes an empty placeholder view. A simple post's image
        /// and video get the same editors; its image's data context can also replace the image.
        /// </summary>
        public static View ToAdvancedPostBlockView(this ChannelFeedItemContentBlock contentBlock, IMvxBindingContext bindingContext, IAdvancedPostToolkitViewModel viewModel, ViewGroup parent)
        {
            // The cast yields null when the given binding context is not an Android one, and that
            // null is passed to every LoadView below.
            var context = bindingContext as IMvxAndroidBindingContext;
            if (contentBlock is ChannelFeedItemTitleBlock titleBlock)
            {
                // The editor is loaded with the given parent and binding context, then given its
                // DataContext, so its bindings receive the block's editor data context.
                var view = AdvancedPostTitleBlockView.LoadView(parent, context);
                view.DataContext = titleBlock.ToAdvancedPostContentBlockDataContext(viewModel);
                return view;
            }
            else if (contentBlock is ChannelFeedItemTextBlock textBlock)
            {
                var view = AdvancedPostTextBlockView.LoadView(parent, context);
                view.DataContext = textBlock.ToAdvancedPostContentBlockDataContext(viewModel);
                return view;
            }
            else if (contentBlock is AdvancedPostImageBlock imageBlock)
            {
                // The generic argument ties the image editor to the block type it edits, so one
                // editor class serves both advanced and simple post images.
                var view = AdvancedPostImageBlockView<AdvancedPostImageBlock>.LoadView(parent, context);
                view.DataContext = imageBlock.ToAdvancedPostContentBlockDataContext(viewModel);
                return view;
            }
            else if (contentBlock is AdvancedPostMediaBlock videoBlock)
            {
                var view = AdvancedPostMediaBlockView<AdvancedPostMediaBlock>.LoadView(parent, context);
                view.DataContext = videoBlock.ToAdvancedPostContentBlockDataContext(viewModel);
                return view;
            }
            else if (contentBlock is SimplePostImageBlock simpleImageBlock)
            {
                var view = AdvancedPostImageBlockView<SimplePostImageBlock>.LoadView(parent, context);
                // The cast throws InvalidCastException when viewModel does not implement
                // ISimplePostDataViewModel.
                view.DataContext = new SimplePostContentBlockDataContext<SimplePostImageBlock>((ISimplePostDataViewModel)viewModel, simpleImageBlock);
                return view;
            }
            else if (contentBlock is SimplePostMediaBlock simpleVideoBlock)
            {
                // A simple post video goes through the same extension as an advanced video block,
                // unlike the simple image above.
                var view = AdvancedPostMediaBlockView<SimplePostMediaBlock>.LoadView(parent, context);
                view.DataContext = simpleVideoBlock.ToAdvancedPostContentBlockDataContext(viewModel);
                return view;
            }
            else if (contentBlock is ChannelFeedItemButtonBlock buttonBlock)
            {
                var view = AdvancedPostButtonBlockView.LoadView(parent, context);
                view.DataContext = buttonBlock.ToAdvancedPostContentBlockDataContext(viewModel);
                return view;
            }
            else
            {
                // The placeholder takes parent.Context, so parent must not be null even for
                // unsupported blocks.
                return new View(parent.Context);
            }
        }
    }
}
