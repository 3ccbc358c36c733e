/*
 * Builds the profile editor screen: an avatar on a band in the primary colour, name and
 * description fields with their labels, and a save button. Labels, fields and button share the
 * small font size and custom typeface. Colours are read from the remote config theme when
 * SetupView runs, and SetupView calls SetBindings once every view has been set up.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(MyUserProfileEditorPage))]
    [ViewPagerFragmentPresentation(false, null, "ViewPager", null, true, typeof(TabNavigationPage), false, null)]
    public class MyUserProfileEditorPage : ContentFragment<MyUserProfileEditorViewModel>
    {
        /// <summary>
        /// Read anew on each access, so the colours come from whatever the remote config holds when
        /// the view is built.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;

        public MyUserProfileEditorPage() : base(Resource.Layout.MyUserProfileEditorPage)
        {
        }

        protected MyUserProfileEditorPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            SetupView();
        }

        private void SetupView()
        {
            Title = LocalizationResources.EditUserProfileButtonTitle;
            FindViewById<View>(Resource.Id.AvatarContainer).Background = new ColorDrawable(Colors.AppPrimaryColor.ToPlatformColor());

            var avatarImage = FindViewById<MvxCachedImageView>(Resource.Id.UserAvatar);
            // GetDimension returns pixels, so the image is decoded at the avatar's on-screen size
            // rather than at its full resolution.
            avatarImage.DownsampleWidth = (double)Context.Resources.GetDimension(Resource.Dimension.UserFeedAvatarSize);
            avatarImage.DownsampleHeight = (double)Context.Resources.GetDimension(Resource.Dimension.UserFeedAvatarSize);
            // The same bundled image is shown while loading and when loading fails, so the default
            // picture appears whenever no avatar can be shown.
            avatarImage.LoadingPlaceholderImagePath = "res:defaultuserprofile.png";
            avatarImage.ErrorPlaceholderImagePath = "res:defaultuserprofile.png";

            // Labels get their localized text here, while the two edit texts are only styled;
            // their content is not set in this method.
            var userNameLabel = FindViewById<TextView>(Resource.Id.UserNameLabel);
            userNameLabel.TextSize = (float)AppFontSizes.S;
            userNameLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            userNameLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            userNameLabel.Text = LocalizationResources.UserNameLabel;

            var userNameEditText = FindViewById<EditText>(Resource.Id.UserName);
            userNameEditText.TextSize = (float)AppFontSizes.S;
            userNameEditText.SetCustomTypeFace(TypefaceStyle.Normal);
            userNameEditText.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            var userDescriptionLabel = FindViewById<TextView>(Resource.Id.UserDescriptionLabel);
            userDescriptionLabel.TextSize = (float)AppFontSizes.S;
            userDescriptionLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            userDescriptionLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            userDescriptionLabel.Text = LocalizationResources.UserDescriptionLabel;

            var userDescription = FindViewById<EditText>(Resource.Id.UserDescription);
            userDescription.TextSize = (float)AppFontSizes.S;
            userDescription.SetCustomTypeFace(TypefaceStyle.Normal);
            userDescription.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            var saveButton = FindViewById<AccentButton>(Resource.Id.SaveButton);
            saveButton.TextSize = (float)AppFontSizes.S;
            saveButton.SetCustomTypeFace(TypefaceStyle.Normal);
            // ToUpper without arguments uses the current culture's casing rules.
            saveButton.Text = LocalizationResources.SaveButtonTitle.ToUpper();

            SetBindings();
        }

        private void SetBindings()
        {
        }
    }
}
