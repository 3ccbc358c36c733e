/*
 * Editor of an advanced post's title: one bold input bound two way to the title block's text.
 * The title cannot be removed, so there is no delete button.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// The title editor adds no delete button and overrides no hooks; its single input is bound two
    /// way to the block's Text.
    /// </summary>
    public class AdvancedPostTitleBlockView : AdvancedPostContentBlockView<ChannelFeedItemTitleBlock>
    {
        public AdvancedPostTitleBlockView(Android.Content.Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            // Uses the largest font size of the block editors. The bold typeface then replaces the
            // regular custom typeface that AddEditText applied.
            var titleEditText = AddEditText(Resource.Id.Title, LocalizationResources.ChannelFeedItemTitleBlockEditorPlaceholder, AppFontSizes.XL);
            titleEditText.SetCustomTypeFace(TypefaceStyle.Bold);

            // The binding follows whatever data context is set later through the base DataContext
            // property, and it only takes effect once Apply runs.
            var set = this.CreateBindingSet<AdvancedPostTitleBlockView, IAdvancedPostContentBlockDataContext<ChannelFeedItemTitleBlock>>();
            set.Bind(titleEditText).To(vm => vm.ContentBlock.Text);
            set.Apply();
        }

        protected AdvancedPostTitleBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The parent only supplies the context; the view is not added to it here.
        /// </summary>
        public static AdvancedPostTitleBlockView LoadView(ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            return new AdvancedPostTitleBlockView(parent.Context, bindingContext);
        }
    }
}
