using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Extensions;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// Button block of a channel feed item. A tap on its button runs ActionCommand with the block's
    /// ContentBlock, as the file block passes its block to OpenDocumentCommand.
    /// </summary>
    [Register("privodex.droid.views.renderers.ChannelFeedItemButtonBlockView")]
    public class ChannelFeedItemButtonBlockView : LinearLayout, IMvxBindingContextOwner
    {
        public ChannelFeedItemButtonBlockView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        protected ChannelFeedItemButtonBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// The button exists only after inflation, so the bindings are set here.
        /// </summary>
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            var clickBehaviour = FindViewById<Button>(Resource.Id.ActionButton).ClickBehaviour();

            var bindingSet = this.CreateBindingSet<ChannelFeedItemButtonBlockView, ChannelFeedItemButtonBlockDataContext>();

            bindingSet.Bind(clickBehaviour).For(behaviour => behaviour.Command).To(vm => vm.ActionCommand);
            bindingSet.Bind(clickBehaviour).For(behaviour => behaviour.CommandParameter).To(vm => vm.ContentBlock);

            bindingSet.Apply();
        }
    }
}
