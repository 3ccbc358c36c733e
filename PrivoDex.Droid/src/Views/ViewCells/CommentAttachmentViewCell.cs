/*
 * Shows a comment's media attachment as a rounded thumbnail and opens it when tapped. Each
 * instance takes the current MvvmCross binding context and the navigation service when it is
 * constructed. On a tap, the click handler reads the bound CommentMediaAttachment from that
 * context and chooses between full-screen video playback and an image preview page. Styling and
 * the click hookup happen once, in OnFinishInflate.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.ViewModels;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using PrivoDex.Core.ApiLib;
using Xamarin.Essentials;
using AppCompatTextView = AndroidX.AppCompat.Widget.AppCompatTextView;
using Color = System.Drawing.Color;
using PrivoDex.Core.Extensions;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Register("privodex.droid.views.viewcells.CommentAttachmentViewCell")]
    public class CommentAttachmentViewCell : LinearLayout, IMvxBindingContextOwner
    {
        /// <summary>
        /// Serves as both the loading placeholder and the error placeholder for the thumbnail.
        /// </summary>
        private const string DefaultPreviewThumbnailPath = "res:feeditemplaceholder104.png";
        /// <summary>
        /// Given in dp; converted to pixels when the transformation is built.
        /// </summary>
        private const int PreviewThumbnailCornerRadius = 10;

        private readonly IMvxNavigationService _navigationService;

        private Core.ApiLib.Models.ValueObjects.IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public CommentAttachmentViewCell(Context context) : this(context, null)
        {
        }

        public CommentAttachmentViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// Captures the binding context that is current during inflation, which is where
        /// Thumbnail_Click later reads the attachment from.
        /// </summary>
        public CommentAttachmentViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            BindingContext = MvxAndroidBindingContextHelpers.Current();
            _navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        }

        public IMvxBindingContext BindingContext { get; set; }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            var thumbnail = FindViewById<MvxCachedImageView>(Resource.Id.Thumbnail);
            thumbnail.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.CommentAttachmentSize);
            // Height copies width, so the thumbnail decodes square at the CommentAttachmentSize
            // dimension.
            thumbnail.DownsampleHeight = thumbnail.DownsampleWidth;
            thumbnail.LoadingPlaceholderImagePath = DefaultPreviewThumbnailPath;
            thumbnail.ErrorPlaceholderImagePath = DefaultPreviewThumbnailPath;
            // Rounds the corners by 10 dp and draws a 1 dp border in the theme gray, with both
            // sizes converted to this device's pixels.
            var transformation = new RoundedTransformation(Context.ConvertDpToPx(PreviewThumbnailCornerRadius), 1, 1, Context.ConvertDpToPx(1), Colors.AppGrayColor.ToHexString());
            thumbnail.Transformations.Add(transformation);
            // Subscribed once per inflation; the handler does not hold the attachment but finds it
            // through BindingContext at click time.
            thumbnail.Click += Thumbnail_Click;
        }

        protected CommentAttachmentViewCell(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Thumbnail_Click(object sender, EventArgs e)
        {
            // If there is no context, or the bound data is not a CommentMediaAttachment, this
            // yields null and the tap is ignored.
            var attachment = ((IMvxDataConsumer)BindingContext)?.DataContext as CommentMediaAttachment;

            if (attachment == null)
            {
                return;
            }

            // Only Video and Image are handled; any other media type falls through and the tap
            // does nothing.
            switch (attachment.MediaType)
            {
                case MediaAttachmentType.Video:
                    {
                        // Video plays the attachment's SourceUrl in a new full-screen player.
                        new VideoPlayer() { ContentUrl = attachment.SourceUrl }.StartFullScreenPlayback(null);
                        break;
                    }
                case MediaAttachmentType.Image:
                    {
                        // Images are previewed from the path the tapped thumbnail itself loaded,
                        // not from SourceUrl; that path is the navigation parameter.
                        var imageUrl = ((MvxCachedImageView)sender).ImagePath;
                        _navigationService.Navigate<ImagePreviewViewModel, string>(imageUrl);
                        break;
                    }
            }
        }
    }
}
