/*
 * Editor of an advanced post's image block: the picked image with its upload progress (the media
 * attachment cell bound to the block's attachment), a caption and an external link, both bound
 * two way to the block, and the delete button. It also edits a simple post's image, which a tap on
 * the image replaces.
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
    public class AdvancedPostImageBlockView<TImageBlock> : AdvancedPostMediaAttachmentBlockView<TImageBlock>
        where TImageBlock : ChannelFeedItemImageBlock, IAdvancedPostMediaBlock
    {
        public AdvancedPostImageBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            var captionEditText = AddEditText(Resource.Id.Caption, LocalizationResources.AdvancedPostImageBlockCaptionPlaceholder, AppFontSizes.S);
            AddGuidanceLabel(LocalizationResources.AdvancedPostImageBlockLinkGuidanceLabel);
            var linkEditText = AddEditText(Resource.Id.LinkEditText, LocalizationResources.AdvancedPostImageBlockLinkPlaceholder, AppFontSizes.S);
            AddDeleteButton();

            FindViewById(Resource.Id.Thumbnail).Click += (sender, e) => (DataContext as ISimplePostContentBlockDataContext<TImageBlock>)?.EditImageBlockCommand.Execute(null);

            var set = this.CreateBindingSet<AdvancedPostImageBlockView<TImageBlock>, IAdvancedPostContentBlockDataContext<TImageBlock>>();
            set.Bind(captionEditText).To(vm => vm.ContentBlock.CaptionText);
            set.Bind(linkEditText).To(vm => vm.ContentBlock.HyperlinkUrl);
            set.Apply();
        }

        protected AdvancedPostImageBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static AdvancedPostImageBlockView<TImageBlock> LoadView(ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            return new AdvancedPostImageBlockView<TImageBlock>(parent.Context, bindingContext);
        }
    }
}
