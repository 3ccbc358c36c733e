/*
 * Styles a comment row once its layout has been inflated, setting the avatar, name, date and text
 * children's size, colour and typeface. The avatar is downsampled to its on-screen size, cropped
 * to a circle, and shows a bundled default picture while loading or on failure. Colours come from
 * the remote theme at inflation time, so later theme changes don't restyle an existing row.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// The Java name lets layout XML declare this view, and inflation then uses the two-argument
    /// constructor.
    /// </summary>
    [Register("privodex.droid.views.renderers.PromotedChannelFeedItemCommentView")]
    public class PromotedChannelFeedItemCommentView : LinearLayout
    {
        /// <summary>
        /// Read anew on each access, so it reflects the remote config at the moment inflation
        /// finishes.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
        public PromotedChannelFeedItemCommentView(Context context) : base(context)
        {
        }

        public PromotedChannelFeedItemCommentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PromotedChannelFeedItemCommentView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected PromotedChannelFeedItemCommentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // All four ids must exist in the inflated layout, because FindViewById returns null
            // for a missing id and the setters below would then throw.
            var avatar = this.FindViewById<MvxCachedImageView>(Resource.Id.AuthorAvatar);
            var name = this.FindViewById<TextView>(Resource.Id.AuthorName);
            var dateLabel = this.FindViewById<TextView>(Resource.Id.PublishedDate);
            var text = this.FindViewById<TextView>(Resource.Id.CommentText);

            // The dimension is already in pixels, so the image is decoded at display size rather
            // than full size.
            avatar.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.PromotedChannelFeedItemCommentAuthorAvatarSize);
            avatar.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.PromotedChannelFeedItemCommentAuthorAvatarSize);
            avatar.LoadingPlaceholderImagePath = "res:" + "defaultuserprofile.png";
            avatar.ErrorPlaceholderImagePath = "res:" + "defaultuserprofile.png";
            avatar.Transformations.Add(new CircleTransformation());

            name.TextSize = (int)AppFontSizes.S;
            name.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            name.SetTypeface(name.Typeface, TypefaceStyle.Bold);
            name.SetCustomTypeFace(TypefaceStyle.Bold);

            dateLabel.TextSize = (int)AppFontSizes.XS;
            dateLabel.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            dateLabel.SetCustomTypeFace(TypefaceStyle.Normal);

            text.TextSize = (int)AppFontSizes.S;
            text.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            text.SetCustomTypeFace(TypefaceStyle.Normal);
        }
    }
}
