/*
 * Styles a row showing a user's avatar, name and bio once the layout has inflated. It applies the
 * same avatar and text styling as the selector row but has no tick marker: OnFinishInflate looks
 * up each child by id and sets image loading options and themed text settings.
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
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using Xamarin.Essentials;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross;

namespace PrivoDex.Droid.Views.ViewCells
{
    /// <summary>
    /// Fixed Java class name, so layout XML can refer to this view by it.
    /// </summary>
    [Register("privodex.droid.views.viewcells.AccountSettingsSelectedAdminViewCell")]
    public class AccountSettingsSelectedAdminViewCell : LinearLayout
    {
        /// <summary>
        /// Resolved from the container on every read, so each access sees the current remote
        /// configuration's colors.
        /// </summary>
        IAppColorTheme AppColorTheme => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        public AccountSettingsSelectedAdminViewCell(Context context) : this(context, null)
        {
        }

        public AccountSettingsSelectedAdminViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public AccountSettingsSelectedAdminViewCell(Context context, IAttributeSet attrs, int defStyleAttr) :this(context,attrs,defStyleAttr,0)
        {
        }

        public AccountSettingsSelectedAdminViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Called by the Xamarin runtime when wrapping an existing Java instance of this view.
        /// </summary>
        protected AccountSettingsSelectedAdminViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            //Profile Image
            FFImageLoading.Cross.MvxCachedImageView profileImageView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.AvatarImageView);
            // Decode size is 36 by 36; the avatar shows the bundled default image while loading
            // and when loading fails.
            profileImageView.DownsampleWidth = 36;
            profileImageView.DownsampleHeight = 36;
            profileImageView.LoadingPlaceholderImagePath = "defaultuserprofile.png";
            profileImageView.ErrorPlaceholderImagePath = "defaultuserprofile.png";
            // Crops the loaded avatar to a circle.
            profileImageView.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());

            //Name
            TextView nameTextView = FindViewById<TextView>(Resource.Id.NameTextView);
            // Name uses the medium size and default text color; the bio below uses the small size
            // and gray.
            nameTextView.TextSize = (float)AppFontSizes.M;
            nameTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            // The style argument is read from the view's current typeface, so the style set in the
            // layout carries over.
            nameTextView.SetCustomTypeFace(nameTextView.Typeface.Style);

            //Bio
            TextView bioTextView = FindViewById<TextView>(Resource.Id.BioTextView);
            bioTextView.TextSize = (float)AppFontSizes.S;
            bioTextView.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            bioTextView.SetCustomTypeFace(bioTextView.Typeface.Style);
        }
    }
}
