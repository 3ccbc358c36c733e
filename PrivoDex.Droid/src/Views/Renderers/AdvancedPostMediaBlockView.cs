/*
 * Editor of an advanced post's video block: the picked video's preview with its upload progress
 * (the media attachment cell bound to the block's attachment), a caption bound two way to the
 * block, and the delete button. It also edits a simple post's video.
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
    public class AdvancedPostMediaBlockView<TMediaBlock> : AdvancedPostMediaAttachmentBlockView<TMediaBlock>
        where TMediaBlock : ChannelFeedItemMediaBlock, IAdvancedPostMediaBlock
    {
        public AdvancedPostMediaBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            var captionEditText = AddEditText(Resource.Id.Caption, LocalizationResources.AdvancedPostMediaBlockCaptionPlaceholder, AppFontSizes.S);
            AddDeleteButton();

            var set = this.CreateBindingSet<AdvancedPostMediaBlockView<TMediaBlock>, IAdvancedPostContentBlockDataContext<TMediaBlock>>();
            set.Bind(captionEditText).To(vm => vm.ContentBlock.CaptionText);
            set.Apply();
        }

        protected AdvancedPostMediaBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static AdvancedPostMediaBlockView<TMediaBlock> LoadView(ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            return new AdvancedPostMediaBlockView<TMediaBlock>(parent.Context, bindingContext);
        }
    }
}
