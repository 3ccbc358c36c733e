/*
 * Renders a media entry of a channel feed item: a preview still with a duration badge and a
 * caption strip, which runs PlayMediaCommand with the ContentBlock when tapped. After inflation,
 * SetupView styles the badge and caption, keeps the preview image and caption container in fields
 * and subscribes to the image's OnSuccess event. SetBindings then wires the click. When an image
 * loads, the handler sizes the preview to the device width, with a height picked from the image's
 * orientation, and matches the caption width to it. Dispose unhooks the handler and releases both
 * held views.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding.Bindings.Target.Construction;
using PrivoDex.Droid.Framework;
using PrivoDex.Droid.Extensions;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;
using Android.Graphics.Drawables;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Droid.Controls;
using FFImageLoading.Args;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.ChannelFeedItemMediaBlockView")]
    public class ChannelFeedItemMediaBlockView : LinearLayout, IMvxBindingContextOwner
    {
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
        /// <summary>
        /// Held in fields, unlike the other children, because the load handler resizes both views
        /// after inflation and Dispose releases them.
        /// </summary>
        private SizeAwareCachedImageView _previewStill;
        private RelativeLayout _captionContainer;
        /// <summary>
        /// Set by the first Dispose call; it makes Dispose run once and makes a queued main-thread
        /// resize return early.
        /// </summary>
        private bool _disposed;

        public ChannelFeedItemMediaBlockView(Android.Content.Context context) : this(context, null)
        {
        }

        public ChannelFeedItemMediaBlockView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ChannelFeedItemMediaBlockView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Instantiate the binding context.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }
        public IMvxBindingContext BindingContext { get; set; }
        protected ChannelFeedItemMediaBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;

            if (disposing)
            {
                // The handler is removed before the image view is disposed and nulled, so a load
                // completing afterwards no longer reaches this view through the event.
                _previewStill.OnSuccess -= PreviewStill_OnSuccess;
                _previewStill.Dispose();
                _previewStill = null;

                _captionContainer.Dispose();
                _captionContainer = null;

                // Clears any click listener set on this view.
                SetOnClickListener(null);
            }
            base.Dispose(disposing);
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            SetupView();
            SetBindings();
        }

        private void SetupView()
        {
            var playableMediaBadgeContainer = FindViewById<RelativeLayout>(Resource.Id.PlayableMediaBadgeBackground);
            var totalPlayableMediaDuration = FindViewById<TextView>(Resource.Id.TotalPlayableMediaDuration);
            var caption = FindViewById<TextView>(Resource.Id.Caption);

            playableMediaBadgeContainer.Background = new ColorDrawable(Colors.AppWarnColor.ToPlatformColor());

            totalPlayableMediaDuration.TextSize = AppFontSizes.S;
            totalPlayableMediaDuration.SetCustomTypeFace(TypefaceStyle.Normal);

            caption.TextSize = AppFontSizes.S;
            caption.SetCustomTypeFace(TypefaceStyle.Normal);
            caption.SetTextColor(Colors.AppCaptionContrastColor.ToPlatformColor());

            _captionContainer = FindViewById<RelativeLayout>(Resource.Id.CaptionContainer);
            _captionContainer.Background = new ColorDrawable(Colors.AppCaptionColor.ToPlatformColor());

            _previewStill = FindViewById<SizeAwareCachedImageView>(Resource.Id.PreviewStill);
            _previewStill.ApplyCrop = true;
            // The downsample size starts from the view's size at inflation time and is replaced in
            // the load handler with the box the view is given there.
            _previewStill.DownsampleWidth = _previewStill.Width;
            _previewStill.DownsampleHeight = _previewStill.Height;
            _previewStill.OnSuccess += PreviewStill_OnSuccess;
        }

        public void SetBindings()
        {
            var previewStillClickBehaviour = this.ClickBehaviour();

            var bindingSet = this.CreateBindingSet<ChannelFeedItemMediaBlockView, ChannelFeedItemMediaBlockDataContext>();

            bindingSet.Bind(previewStillClickBehaviour).For(behaviour => behaviour.Command).To(vm => vm.PlayMediaCommand);
            bindingSet.Bind(previewStillClickBehaviour).For(behaviour => behaviour.CommandParameter).To(vm => vm.ContentBlock);

            bindingSet.Apply();
        }

        private void PreviewStill_OnSuccess(object sender, SuccessEventArgs e)
        {
            // The layout change is posted to the main thread. By the time it runs, the view may
            // already be disposed and its fields null, which the _disposed check guards against.
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                if (_disposed)
                    return;

                // DeviceDisplay reports the main display width in pixels, which also becomes the
                // pixel width of the preview's layout.
                var deviceWidth = DeviceDisplay.MainDisplayInfo.Width;

                var naturalHeight = 0.0;
                var postRatio = 1.25;

                // Images taller than wide get a box 1.25 times the width; landscape and square
                // ones get the width divided by 1.25. On a 1080-pixel-wide display that is 1350
                // pixels high versus 864.
                if (e.ImageInformation.OriginalWidth < e.ImageInformation.OriginalHeight)
                {
                    naturalHeight = deviceWidth * postRatio;
                }
                else
                {
                    naturalHeight = deviceWidth / postRatio;
                }

                var layoutParams = _previewStill.LayoutParameters;
                // The double sizes are truncated to ints; reassigning LayoutParameters is what
                // makes Android apply the change.
                layoutParams.Width = (int)deviceWidth;
                layoutParams.Height = (int)naturalHeight;
                _previewStill.LayoutParameters = layoutParams;

                _previewStill.DownsampleWidth = deviceWidth;
                _previewStill.DownsampleHeight = naturalHeight;

                var captionLayoutParams = _captionContainer.LayoutParameters;
                // The caption strip takes the same pixel width as the preview and keeps its own
                // height.
                captionLayoutParams.Width = (int)_previewStill.LayoutParameters.Width;
                _captionContainer.LayoutParameters = captionLayoutParams;
            });
        }
    }
}
