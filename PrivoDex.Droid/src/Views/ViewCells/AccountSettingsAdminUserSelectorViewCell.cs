/*
 * Styles a row that shows a user's avatar, name, bio and a tick marker. After XML inflation,
 * OnFinishInflate finds each child by id, sets avatar loading options and the text size, color and
 * typeface, and gives the tick view a ring background from GetTickImageViewBackground. Colors come
 * from the remote configuration.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Utilities;
using MvvmCross;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    /// <summary>
    /// Gives the Java class a fixed name so layout XML can refer to this view by it.
    /// </summary>
    [Android.Runtime.Register("privodex.droid.views.viewcells.AccountSettingsAdminUserSelectorViewCell")]
    public class AccountSettingsAdminUserSelectorViewCell : LinearLayout
    {
        /// <summary>
        /// Expression-bodied, so every read resolves IAppConfigManager from the MvvmCross container
        /// again; the colors are not cached.
        /// </summary>
        IAppColorTheme AppColorTheme => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        /// <summary>
        /// The shorter constructors fill in null attributes, then style attribute 0, then style
        /// resource 0, and chain to the four-argument one.
        /// </summary>
        public AccountSettingsAdminUserSelectorViewCell(Context context) : this(context, null)
        {
        }

        public AccountSettingsAdminUserSelectorViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public AccountSettingsAdminUserSelectorViewCell(Context context, IAttributeSet attrs, int defStyleAttr) : this(context,attrs,defStyleAttr,0)
        {
        }

        public AccountSettingsAdminUserSelectorViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected AccountSettingsAdminUserSelectorViewCell(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            // Children exist only once inflation finishes; an id missing from the layout makes
            // FindViewById return null and the next line throw.
            base.OnFinishInflate();

            //Profile Image
            FFImageLoading.Cross.MvxCachedImageView profileImageView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.AvatarImageView);
            profileImageView.DownsampleWidth = 36;
            profileImageView.DownsampleHeight = 36;
            profileImageView.LoadingPlaceholderImagePath = "defaultuserprofile.png";
            profileImageView.ErrorPlaceholderImagePath = "defaultuserprofile.png";
            profileImageView.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());

            //Name
            TextView nameTextView = FindViewById<TextView>(Resource.Id.NameTextView);
            nameTextView.TextSize = (float)AppFontSizes.M;
            nameTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            // Passes the style of the layout's current typeface so the custom font keeps it.
            nameTextView.SetCustomTypeFace(nameTextView.Typeface.Style);

            //Bio
            TextView bioTextView = FindViewById<TextView>(Resource.Id.BioTextView);
            bioTextView.TextSize = (float)AppFontSizes.S;
            bioTextView.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            bioTextView.SetCustomTypeFace(bioTextView.Typeface.Style);

            //TickImageView
            View tickImageView = FindViewById<ImageView>(Resource.Id.TickImageView);
            tickImageView.Background = GetTickImageViewBackground();
            // Lets the view draw outside the oval outline of that background.
            tickImageView.ClipToOutline = false;
        }

        Drawable GetTickImageViewBackground()
        {
            // A new drawable per call: transparent fill, oval shape, and a gray stroke of 1 dp
            // converted to pixels and truncated to int.
            GradientDrawable gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor(Color.Transparent);
            gradientDrawable.SetShape(ShapeType.Oval);
            gradientDrawable.SetStroke((int)Context.ConvertDpToPx(1),AppColorTheme.AppGrayColor.ToPlatformColor());
            return gradientDrawable;
        }
    }
}
