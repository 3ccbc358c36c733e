/*
 * Styles a tappable file entry inside a channel feed item. Once the layout has inflated, the title
 * and size labels get the small font size, the normal custom typeface and theme colours. A click
 * behaviour on the whole view is then bound, so a tap runs the data context's OpenDocumentCommand
 * with its ContentBlock as parameter.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using PrivoDex.Droid.Framework;
using PrivoDex.Droid.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using PrivoDex.Core.ViewModels;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib;
using PrivoDex.Controls.Droid.Extensions;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// The Register name is the Java class name Android sees, so layout XML can refer to this view
    /// by it.
    /// </summary>
    [Register("privodex.droid.views.renderers.ChannelFeedItemFileBlockView")]
    public class ChannelFeedItemFileBlockView : LinearLayout, IMvxBindingContextOwner
    {
        /// <summary>
        /// Read through on every access, so each use picks up whatever colour theme the remote
        /// config holds at that moment.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public ChannelFeedItemFileBlockView(Android.Content.Context context) : this(context, null)
        {
        }

        public ChannelFeedItemFileBlockView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ChannelFeedItemFileBlockView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Instantiate the binding context.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }
        public IMvxBindingContext BindingContext { get; set; }
        /// <summary>
        /// Used by the Xamarin runtime to wrap an existing Java instance; unlike the other
        /// constructors it sets no binding context.
        /// </summary>
        protected ChannelFeedItemFileBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // Both steps need the inflated children: FindViewById returns null for FileTitle and
            // FileSize before inflation finishes, so setting TextSize on them earlier would throw.
            SetupView();
            SetBindings();
        }

        private void SetupView()
        {
            var titleTextLabel = FindViewById<TextView>(Resource.Id.FileTitle);
            var sizeTextLabel = FindViewById<TextView>(Resource.Id.FileSize);

            titleTextLabel.TextSize = AppFontSizes.S;
            titleTextLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            titleTextLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            sizeTextLabel.TextSize = AppFontSizes.S;
            sizeTextLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            sizeTextLabel.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
        }

        private void SetBindings()
        {
            var clickBehaviour = this.ClickBehaviour();

            var bindingSet = this.CreateBindingSet<ChannelFeedItemFileBlockView, ChannelFeedItemFileBlockDataContext>();

            bindingSet.Bind(clickBehaviour).For(behaviour => behaviour.Command).To(vm => vm.OpenDocumentCommand);
            // The parameter binding hands the block being shown to the command, so one shared
            // command can tell which file was tapped.
            bindingSet.Bind(clickBehaviour).For(behaviour => behaviour.CommandParameter).To(vm => vm.ContentBlock);

            bindingSet.Apply();
        }
    }
}
