/*
 * Styles a participant row with an avatar, name, bio and a tick marker after the layout inflates.
 * OnFinishInflate looks each child up by id and sets image loading options, themed text settings
 * and, through GetTickImageViewBackground, a gray ring behind the tick. Colors are read from the
 * remote configuration through the MvvmCross container.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross;


namespace PrivoDex.Droid.Views.ViewCells
{
    /// <summary>
    /// Java class name that layout XML uses to create this view.
    /// </summary>
    [Register("privodex.droid.views.viewcells.AdminChannelParticipantViewCell")]
    public class AdminChannelParticipantViewCell : LinearLayout
    {
        /// <summary>
        /// Re-resolved on each read; OnFinishInflate reads it twice directly and once more through
        /// GetTickImageViewBackground.
        /// </summary>
        IAppColorTheme AppColorTheme => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        /// <summary>
        /// Null attributes, style attribute 0 and style resource 0 are the defaults filled in as
        /// the constructors chain to the four-argument base call.
        /// </summary>
        public AdminChannelParticipantViewCell(Context context) : this(context, null)
        {
        }

        public AdminChannelParticipantViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public AdminChannelParticipantViewCell(Context context, IAttributeSet attrs, int defStyleAttr) :this(context,attrs,defStyleAttr,0)
        {
        }

        public AdminChannelParticipantViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected AdminChannelParticipantViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            // Must run first; if an id is absent from the layout, the FindViewById calls below
            // return null and the setters then throw.
            base.OnFinishInflate();

            //Profile Image
            FFImageLoading.Cross.MvxCachedImageView profileImageView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.AvatarImageView);
            // Avatar is decoded at 36 by 36, with the default picture as both loading and error
            // placeholder.
            profileImageView.DownsampleWidth = 36;
            profileImageView.DownsampleHeight = 36;
            profileImageView.LoadingPlaceholderImagePath = "defaultuserprofile.png";
            profileImageView.ErrorPlaceholderImagePath = "defaultuserprofile.png";
            profileImageView.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());

            //Name
            TextView nameTextView = FindViewById<TextView>(Resource.Id.NameTextView);
            nameTextView.TextSize = (float)AppFontSizes.M;
            nameTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            // Keeps the style of the typeface the layout gave this view.
            nameTextView.SetCustomTypeFace(nameTextView.Typeface.Style);

            //Bio
            TextView bioTextView = FindViewById<TextView>(Resource.Id.BioTextView);
            bioTextView.TextSize = (float)AppFontSizes.S;
            bioTextView.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            bioTextView.SetCustomTypeFace(bioTextView.Typeface.Style);

            //TickImageView
            View tickImageView = FindViewById<ImageView>(Resource.Id.TickImageView);
            // Gives the tick a transparent oval with a thin gray outline.
            tickImageView.Background = GetTickImageViewBackground();
            // Content is not clipped to the oval outline.
            tickImageView.ClipToOutline = false;
        }

        Drawable GetTickImageViewBackground()
        {
            // Built fresh on each call; the stroke width is 1 dp passed through ConvertDpToPx and
            // cast to int, dropping any fraction.
            GradientDrawable gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor(Color.Transparent);
            gradientDrawable.SetShape(ShapeType.Oval);
            gradientDrawable.SetStroke((int)Context.ConvertDpToPx(1),AppColorTheme.AppGrayColor.ToPlatformColor());
            return gradientDrawable;
        }
    }
}
