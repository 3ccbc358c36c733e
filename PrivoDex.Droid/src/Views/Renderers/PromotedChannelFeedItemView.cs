/*
 * Styles a promoted feed item once its layout XML has been inflated, and reshapes the thumbnail to
 * the loaded image's proportions. OnFinishInflate looks up each child view by resource id and
 * applies font sizes, colors and placeholders from the remote-config theme. It then subscribes to
 * the thumbnail's success event. Each successful image load rewrites the thumbnail's dimension
 * ratio in its parent ConstraintLayout. Dispose removes that handler.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ApiModels.Channels.FeedItemContents;
using PrivoDex.Core.ApiLib.Models.Enums;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Delegates;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.Views;
using Android.Graphics;
using Google.Android.Material.Card;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;
using System;
using AndroidX.RecyclerView.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// The registered Java name lets layout XML refer to this class as a custom view tag.
    /// </summary>
    [Register("privodex.droid.views.renderers.PromotedChannelFeedItemView")]
    public class PromotedChannelFeedItemView : LinearLayout
    {
        private MvxCachedImageView _feedItemThumbnail;

        /// <summary>
        /// Resolved on every access, so each styling call reads the colors present in the remote
        /// config at inflate time.
        /// </summary>
        IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public PromotedChannelFeedItemView(Context context) : base(context) { }
        public PromotedChannelFeedItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public PromotedChannelFeedItemView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java instance of this
        /// view.
        /// </summary>
        protected PromotedChannelFeedItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Detaches the handler attached at the end of OnFinishInflate before the base class
        /// releases the Java peer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_feedItemThumbnail != null)
                _feedItemThumbnail.OnSuccess -= FeedItemThumbnail_OnSuccess;
            base.Dispose(disposing);
        }
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // Kept in a field because the success handler and Dispose both need it after
            // inflation.
            _feedItemThumbnail = FindViewById<MvxCachedImageView>(Resource.Id.FeedItemThumbnail);

            var titleView = FindViewById<TextView>(Resource.Id.Title);
            var channelIconView = FindViewById<MvxCachedImageView>(Resource.Id.ChannelIcon);
            var channelNameView = FindViewById<TextView>(Resource.Id.ChannelName);
            var publishedDateView = FindViewById<TextView>(Resource.Id.PublishedDate);
            var playableMediaBadgeBackground = FindViewById<RelativeLayout>(Resource.Id.PlayableMediaBadgeBackground);
            var durationView = FindViewById<TextView>(Resource.Id.TotalPlayableMediaDuration);
            var viewAllCommentsLabel = FindViewById<TextView>(Resource.Id.ViewAllCommentsLabel);
            var authorName = FindViewById<TextView>(Resource.Id.AuthorName);
            var bookmarkBadge = FindViewById<ImageView>(Resource.Id.BookmarkBadge);

            titleView.TextSize = (float)AppFontSizes.L;
            titleView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            titleView.SetTypeface(titleView.Typeface, TypefaceStyle.Bold);
            titleView.SetCustomTypeFace(TypefaceStyle.Bold);

            // GetDimension returns pixels, so the channel icon is decoded at its on-screen size
            // rather than at the source image's size.
            channelIconView.DownsampleWidth = (double)Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemChannelIconLargeSize);
            channelIconView.DownsampleHeight = (double)Context.Resources.GetDimension(Resource.Dimension.ChannelFeedItemChannelIconLargeSize);
            // The same bundled image serves as both the loading and the error placeholder, so a
            // failed icon looks like one still loading.
            channelIconView.LoadingPlaceholderImagePath = "res:defaultchannelicon104.png";
            channelIconView.ErrorPlaceholderImagePath = "res:defaultchannelicon104.png";

            channelNameView.TextSize = (float)AppFontSizes.S;
            channelNameView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            channelNameView.SetCustomTypeFace(TypefaceStyle.Normal);

            publishedDateView.TextSize = (float)AppFontSizes.XS;
            publishedDateView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            publishedDateView.SetCustomTypeFace(TypefaceStyle.Normal);

            _feedItemThumbnail.LoadingPlaceholderImagePath = "res:feeditemplaceholder104.png";
            _feedItemThumbnail.ErrorPlaceholderImagePath = "res:feeditemplaceholder104.png";
            _feedItemThumbnail.DownsampleWidth = _feedItemThumbnail.Width;
            _feedItemThumbnail.DownsampleHeight = _feedItemThumbnail.Height;

            playableMediaBadgeBackground.Background = new ColorDrawable(Colors.AppWarnColor.ToPlatformColor());

            durationView.TextSize = (float)AppFontSizes.S;
            durationView.SetCustomTypeFace(TypefaceStyle.Normal);

            viewAllCommentsLabel.TextSize = (float)AppFontSizes.S;
            viewAllCommentsLabel.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            viewAllCommentsLabel.SetCustomTypeFace(TypefaceStyle.Normal);

            authorName.TextSize = (float)AppFontSizes.S;
            authorName.SetTypeface(authorName.Typeface, TypefaceStyle.Italic);
            authorName.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            authorName.SetCustomTypeFace(TypefaceStyle.Normal);

            // Tints the badge drawable with the secondary color using a source-atop color filter.
            bookmarkBadge.Drawable.SetColorFilterSrcAtop(Colors.AppSecondaryColor.ToPlatformColor(), true);

            // Subscribed only after every child is styled, so the handler runs against a fully
            // set-up view.
            _feedItemThumbnail.OnSuccess += FeedItemThumbnail_OnSuccess;
        }

        /// <summary>
        /// Runs after every successful load, so a view that loads a new image re-fits to that
        /// image's shape.
        /// </summary>
        void FeedItemThumbnail_OnSuccess(object sender, FFImageLoading.Args.SuccessEventArgs e)
        {
            // The thumbnail's direct parent must be a ConstraintLayout for the constraint set
            // below to apply.
            var parentView = _feedItemThumbnail.Parent as ConstraintLayout;
            var constraintSet = new ConstraintSet();
            // Cloning copies all of the parent's current constraints, so applying the set
            // afterwards changes only the thumbnail's ratio.
            constraintSet.Clone(parentView);
            // With a ratio constraint, ConstraintLayout derives one side of the thumbnail from the
            // other, so the box follows the loaded image's shape rather than the placeholder's.
            constraintSet.SetDimensionRatio(_feedItemThumbnail.Id, e.GetPreviewThumbnailCompatibleAspectRatioAsString());
            constraintSet.ApplyTo(parentView);
        }
    }
}
