/*
 * Editor of an advanced post's video block: the picked video's preview with its upload progress
 * (the media attachment cell bound to the block's attachment), a caption bound two way to the
 * block, and the delete button.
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
    public class AdvancedPostMediaBlockView : AdvancedPostContentBlockView<AdvancedPostMediaBlock>
    {
        private readonly IMvxAndroidBindingContext _attachmentBindingContext;

        public AdvancedPostMediaBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            _attachmentBindingContext = new MvxAndroidBindingContext(context, ((IMvxAndroidBindingContext)BindingContext).LayoutInflaterHolder);
            _attachmentBindingContext.BindingInflate(Resource.Layout.MediaAttachmentViewCell, this, true);
            var captionEditText = AddEditText(Resource.Id.Caption, LocalizationResources.AdvancedPostMediaBlockCaptionPlaceholder, AppFontSizes.S);
            AddDeleteButton();

            var set = this.CreateBindingSet<AdvancedPostMediaBlockView, IAdvancedPostContentBlockDataContext<AdvancedPostMediaBlock>>();
            set.Bind(captionEditText).To(vm => vm.ContentBlock.CaptionText);
            set.Apply();
        }

        protected AdvancedPostMediaBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static AdvancedPostMediaBlockView LoadView(ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            return new AdvancedPostMediaBlockView(parent.Context, bindingContext);
        }

        protected override void OnDataContextChanged()
        {
            _attachmentBindingContext.DataContext = DataContext?.ContentBlock?.MediaAttachment;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _attachmentBindingContext?.ClearAllBindings();
            }

            base.Dispose(disposing);
        }
    }
}
