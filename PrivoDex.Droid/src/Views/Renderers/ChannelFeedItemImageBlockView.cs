/*
 * Renders an image content block of a channel feed item with a caption strip, and opens either a
 * link or a full-screen preview when tapped. Styling and bindings are set up once inflation
 * finishes. When the image has loaded, the success handler resizes the image and the caption to
 * the display width, with the height taken from the image's aspect ratio. A tap runs a command
 * whose parameter is bound to the data context's ContentBlock. Disposal detaches the load handler
 * and sets a flag, which the deferred resize checks before it touches the views.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.Utilities.Platform.Navigation;
using PrivoDex.Core.ApiLib.Utilities.Platform.Services;
using PrivoDex.Core.ApiLib.ViewModels.Navigation;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.ViewModels;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using FFImageLoading.Args;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Framework;
using PrivoDex.Core.ApiLib;

namespace PrivoDex.Droid.Views.Renderers
{
    public class ChannelFeedItemImageBlockView : LinearLayout, IMvxBindingContextOwner
    {
        IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        SizeAwareCachedImageView _imageView;
        RelativeLayout _captionContainer;

        public ChannelFeedItemImageBlockView(Context context)
            : this(context, null)
        {
        }

        public ChannelFeedItemImageBlockView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }
        public ChannelFeedItemImageBlockView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // Takes the binding context that is active during inflation, so this view binds
            // against the data context its parent supplies.
            this.BindingContext = BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        #region IMvxBindingContextOwner's members

        public IMvxBindingContext BindingContext { get; set; }
        #endregion

        protected ChannelFeedItemImageBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region API

        // Dispose

        bool _disposed;

        /// <summary>
        /// The flag makes repeated Dispose calls harmless and tells the queued resize callback that
        /// the views are gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;

            if (disposing)
            {
                // The handler is detached before the image view is released so a late load result
                // no longer reaches this instance.
                _imageView.OnSuccess -= ImageView_OnSuccess;
                _imageView.Dispose();
                _imageView = null;

                _captionContainer.Dispose();
                _captionContainer = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // Setup must come first, because SetBindings and the load handler rely on views found
            // by id in the inflated layout.
            SetupView();
            SetBindings();
        }
        #endregion

        #region Helpers

        void SetupView()
        {
            TextView captionText = FindViewById<TextView>(Resource.Id.Caption);

            captionText.TextSize = AppFontSizes.S;
            captionText.SetCustomTypeFace();
            captionText.SetTextColor(Colors.AppCaptionContrastColor.ToPlatformColor());

            _captionContainer = FindViewById<RelativeLayout>(Resource.Id.CaptionContainer);
            _captionContainer.Background = new ColorDrawable(Colors.AppCaptionColor.ToPlatformColor());

            _imageView = FindViewById<SizeAwareCachedImageView>(Resource.Id.ImageView);
            _imageView.DownsampleWidth = _imageView.Width;
            _imageView.DownsampleHeight = _imageView.Height;
            // Resizing waits for a successful load because the aspect ratio is only known once the
            // image data is available.
            _imageView.OnSuccess += ImageView_OnSuccess;
        }

        void SetBindings()
        {
            // The click behaviour carries the command; its CanExecute check blocks taps until a
            // block is bound as the parameter.
            var storyTabletClickBehaviour = this.ClickBehaviour();
            storyTabletClickBehaviour.Command = new MvxCommand<ChannelFeedItemImageBlock>(OpenImageCommand_Handler, OpenImageCommand_CanExecute);

            var bindingSet = this.CreateBindingSet<ChannelFeedItemImageBlockView, ChannelFeedItemContentBlockDataContext<ChannelFeedItemImageBlock>>();

            // Binding the parameter to ContentBlock hands the handler the bound image block each
            // time the data context changes.
            bindingSet.Bind(storyTabletClickBehaviour).For(behaviour => behaviour.CommandParameter).To(vm => vm.ContentBlock);

            bindingSet.Apply();
        }
        void ImageView_OnSuccess(object sender, SuccessEventArgs e)
        {
            // Load callbacks can arrive off the UI thread, so the layout changes are posted to the
            // main thread.
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                // The work is queued, so the view may have been disposed in the meantime, and its
                // view fields are then null.
                if (_disposed)
                    return;

                var displayWidth = DeviceDisplay.MainDisplayInfo.Width;
                var displayHeight = 0d;
                var calculateAspectRatio = e.GetPreviewThumbnailCompatibleAspectRatioAsDecimal();
                // Height follows width over aspect ratio; for example, a 1080-pixel-wide display
                // and a ratio of 1.5 give a height of 720.
                displayHeight = displayWidth / calculateAspectRatio;

                var imageViewLP =_imageView.LayoutParameters;
                imageViewLP.Width = (int)displayWidth;
                imageViewLP.Height = (int)displayHeight;
                // Decoding is downsampled to the new display size, so the bitmap matches the space
                // it fills.
                _imageView.DownsampleWidth = displayWidth;
                _imageView.DownsampleHeight = displayHeight;

                // The modified parameters are assigned back so the view takes the new size into
                // account.
                _imageView.LayoutParameters = imageViewLP;

                var captionContainerLP = _captionContainer.LayoutParameters;
                // Only the width changes, so the caption strip spans the same width as the image
                // above it.
                captionContainerLP.Width = (int)displayWidth;

                _captionContainer.LayoutParameters = captionContainerLP;
            });
        }

        void OpenImageCommand_Handler(ChannelFeedItemImageBlock block)
        {
            Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackContentEvent("Image Viewed");

            // A block with a hyperlink opens that link in the browser; otherwise the loaded image
            // is shown in a preview screen.
            if (!string.IsNullOrEmpty(block.HyperlinkUrl))
            {
                Mvx.IoCProvider.Resolve<IPlatformServices>().OpenLink(block.HyperlinkUrl, new BrowserOptions() { UseSafariWebViewController = true });
            }
            else
			{
                var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
				navigationService.Navigate<ImagePreviewViewModel, string>(_imageView.ImagePath);
			}
		}

        /// <summary>
        /// The command parameter is null until a data context supplies a ContentBlock, and no
        /// action is allowed in that state.
        /// </summary>
        bool OpenImageCommand_CanExecute(ChannelFeedItemImageBlock block)
        {
            return block != null;
        }
        #endregion
    }
}
