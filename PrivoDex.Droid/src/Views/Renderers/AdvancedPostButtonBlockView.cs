/*
 * Editor of an advanced post's button block: the button title and its external link, both bound
 * two way to the block, and the delete button.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// Fixes the shared block editor to button blocks, so its data context is an
    /// IAdvancedPostContentBlockDataContext of ChannelFeedItemButtonBlock.
    /// </summary>
    public class AdvancedPostButtonBlockView : AdvancedPostContentBlockView<ChannelFeedItemButtonBlock>
    {
        public AdvancedPostButtonBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            // The Add calls stack children from top to bottom, so their order gives the on-screen
            // order: title, guidance text, link input, then delete button.
            var titleEditText = AddEditText(Resource.Id.Title, LocalizationResources.AdvancedPostButtonBlockTitlePlaceholder, AppFontSizes.M);
            AddGuidanceLabel(LocalizationResources.AdvancedPostButtonBlockLinkGuidanceLabel);
            var linkEditText = AddEditText(Resource.Id.LinkEditText, LocalizationResources.AdvancedPostButtonBlockLinkPlaceholder, AppFontSizes.S);
            AddDeleteButton();

            // The set binds against this view's own binding context, so the inputs follow whatever
            // data context is set later through DataContext.
            var set = this.CreateBindingSet<AdvancedPostButtonBlockView, IAdvancedPostContentBlockDataContext<ChannelFeedItemButtonBlock>>();
            set.Bind(titleEditText).To(vm => vm.ContentBlock.Title);
            set.Bind(linkEditText).To(vm => vm.ContentBlock.ActionUrl);
            // No binding in the set takes effect until Apply runs.
            set.Apply();
        }

        /// <summary>
        /// Runtime constructor for an existing Java object; it builds no inputs and no bindings.
        /// </summary>
        protected AdvancedPostButtonBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The parent only supplies the context; the new view is not added to it.
        /// </summary>
        public static AdvancedPostButtonBlockView LoadView(ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            return new AdvancedPostButtonBlockView(parent.Context, bindingContext);
        }
    }
}
