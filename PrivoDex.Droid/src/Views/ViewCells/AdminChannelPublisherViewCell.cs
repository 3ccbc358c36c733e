/*
 * Styles a list cell that shows a publisher's avatar, name, bio and a switch once its layout has
 * been inflated. Colors come from the remote app configuration, resolved through the MvvmCross IoC
 * container each time AppColorTheme is read. The cell only styles its children; it sets no data
 * itself.
 */
using Android.Content;
using Android.Util;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Android.Runtime.Register("privodex.droid.views.viewcells.AdminChannelPublisherViewCell")]
    public class AdminChannelPublisherViewCell : Android.Widget.LinearLayout
    {
        #region Computed Properties

        /// <summary>
        /// Resolves IAppConfigManager anew on each access, so the colors used are whatever the
        /// remote config holds when OnFinishInflate runs.
        /// </summary>
        private Core.ApiLib.Models.ValueObjects.IAppColorTheme AppColorTheme => MvvmCross.Mvx.IoCProvider.Resolve<Core.ApiLib.Utilities.IAppConfigManager>().RemoteConfig.Colors;

        #endregion

        /// <summary>
        /// The three shorter constructors chain down to the four-argument one, filling the missing
        /// arguments with null or 0.
        /// </summary>
        public AdminChannelPublisherViewCell(Context context) : this(context, null)
        {
        }

        public AdminChannelPublisherViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public AdminChannelPublisherViewCell(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public AdminChannelPublisherViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java object.
        /// </summary>
        protected AdminChannelPublisherViewCell(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        protected override void OnFinishInflate()
        {
            // Child views can be found only after inflation finishes, so the lookups below must
            // follow the base call.
            base.OnFinishInflate();

            var avatarImageView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.AvatarImageView);
            // Decodes the avatar at 36 by 36, shows the same default profile image while loading
            // and on failure, and crops it to a circle.
            avatarImageView.DownsampleWidth = 36;
            avatarImageView.DownsampleHeight = 36;
            avatarImageView.LoadingPlaceholderImagePath = "defaultuserprofile.png";
            avatarImageView.ErrorPlaceholderImagePath = "defaultuserprofile.png";
            avatarImageView.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());

            var nameTextView = FindViewById<Android.Widget.TextView>(Resource.Id.NameTextView);
            nameTextView.TextSize = (float)Core.ApiLib.AppFontSizes.M;
            nameTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            nameTextView.SetCustomTypeFace(nameTextView.Typeface.Style);

            var bioTextView = FindViewById<Android.Widget.TextView>(Resource.Id.BioTextView);
            bioTextView.TextSize = (float)Core.ApiLib.AppFontSizes.S;
            bioTextView.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            bioTextView.SetCustomTypeFace(bioTextView.Typeface.Style);

            var publisherSwitch = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.PublisherSwitch);
            // Tints the switch with the secondary and gray theme colors, passed in that order to
            // the SetTint extension.
            publisherSwitch.SetTint(AppColorTheme.AppSecondaryColor.ToPlatformColor(), AppColorTheme.AppGrayColor.ToPlatformColor());
        }
    }
}
