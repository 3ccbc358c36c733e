/*
 * Configures an attachment row after inflation. The Thumbnail cached image view is downsampled to
 * a square the size of the attachment dimension. It shows a bundled placeholder while loading and
 * on error, and it draws with rounded corners and a thin grey border. The ProgressBar is tinted
 * with the theme's secondary colour.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Register("privodex.droid.views.viewcells.MediaAttachmentViewCell")]
    public class MediaAttachmentViewCell : LinearLayout
    {
        private const string DefaultPreviewThumbnailPath = "res:feeditemplaceholder104.png";
        /// <summary>
        /// Given in dp and converted to pixels before it reaches the transformation.
        /// </summary>
        private const int PreviewThumbnailCornerRadius = 10;

        /// <summary>
        /// Read through the remote configuration on every access rather than stored.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public MediaAttachmentViewCell(Context context) : this(context, null)
        {
        }

        public MediaAttachmentViewCell(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
        }

        public MediaAttachmentViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected MediaAttachmentViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            var thumbnailImageView = FindViewById<MvxCachedImageView>(Resource.Id.Thumbnail);

            // GetDimension returns pixels. The height is copied from the width, so the thumbnail
            // is always decoded square.
            thumbnailImageView.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.CommentAttachmentSize);
            thumbnailImageView.DownsampleHeight = thumbnailImageView.DownsampleWidth;

            thumbnailImageView.LoadingPlaceholderImagePath = DefaultPreviewThumbnailPath;
            thumbnailImageView.ErrorPlaceholderImagePath = DefaultPreviewThumbnailPath;

            // The arguments are the corner radius in pixels, crop width and height ratios of 1 for
            // a square crop, a border one dp wide in pixels, and the grey border colour as a hex
            // string.
            RoundedTransformation roundedTransformation = new RoundedTransformation(Context.ConvertDpToPx(PreviewThumbnailCornerRadius), 1d, 1d, Context.ConvertDpToPx(1), Colors.AppGrayColor.ToHexString());
            thumbnailImageView.Transformations.Add(roundedTransformation);

            var progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBar);

            // ValueOf builds a state list that uses this single colour for every state.
            progressBar.ProgressTintList = ColorStateList.ValueOf(Colors.AppSecondaryColor.ToPlatformColor());
        }
    }
}
