/*
 * Styles a change-password form that is shown as a tab page. It sets the page title. Each label,
 * each password field, the requirements hint and the change button then get the small font size
 * and the normal custom typeface, and the labels, the hint and the button get their text from the
 * localization resources. Labels and fields use the theme's default text colour, the hint uses the
 * theme gray, and the button keeps the colour from its layout.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using Snackbar = Google.Android.Material.Snackbar.Snackbar;
using Xamarin.Essentials;
using Google.Android.Material.Snackbar;
using AndroidX.Core.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using PrivoDex.Droid.Extensions;
using MvvmCross.DroidX.RecyclerView;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using AndroidX.AppCompat.Widget;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Hosted as a page of the "ViewPager" in TabNavigationPage.
    /// </summary>
    [RegisterAttribute("PasswordChangePage")]
    [ViewPagerFragmentPresentation(false, null, "ViewPager",
        null, true, typeof(TabNavigationPage))]
    public class PasswordChangePage : ContentFragment<PasswordChangeViewModel>
    {
        /// <summary>
        /// Read from the remote config on each access, so the colours are those current at the time
        /// SetupView runs.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;

        #region Constructors

        public PasswordChangePage() 
            : base(Resource.Layout.PasswordChangePage) { }

        /// <summary>
        /// JNI constructor that the Android runtime uses when it wraps an existing Java instance of
        /// this fragment.
        /// </summary>
        protected PasswordChangePage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Runs after the base call, once the layout's views can be found.
            SetupView();
        }

        #endregion

        #region Private Methods

        private void SetupView()
        {
            // The page title reuses the change button's localized title.
            Title = LocalizationResources.ChangePasswordButtonTitle;

            var currentPasswordLabel = FindViewById<TextView>(Resource.Id.CurrentPasswordLabel);
            currentPasswordLabel.TextSize = (float)AppFontSizes.S;
            currentPasswordLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            currentPasswordLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            currentPasswordLabel.Text = LocalizationResources.CurrentPasswordLabelText;

            // Only the field's look is set here; its text and hint are not touched.
            var currentPassword = FindViewById<EditText>(Resource.Id.CurrentPassword);
            currentPassword.TextSize = (float)AppFontSizes.S;
            currentPassword.SetCustomTypeFace(TypefaceStyle.Normal);
            currentPassword.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            var passwordRequirementsHint = FindViewById<TextView>(Resource.Id.PasswordRequirementsHint);
            passwordRequirementsHint.TextSize = (float)AppFontSizes.S;
            passwordRequirementsHint.SetCustomTypeFace(TypefaceStyle.Normal);
            // Gray sets the requirements text apart from the field labels, which use the default
            // text colour.
            passwordRequirementsHint.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            passwordRequirementsHint.Text = LocalizationResources.PasswordHintEntryPlaceholderText;

            var newPasswordLabel = FindViewById<TextView>(Resource.Id.NewPasswordLabel);
            newPasswordLabel.TextSize = (float)AppFontSizes.S;
            newPasswordLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            newPasswordLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            newPasswordLabel.Text = LocalizationResources.NewPasswordLabelText;
            var newPassword = FindViewById<EditText>(Resource.Id.NewPassword);
            newPassword.TextSize = (float)AppFontSizes.S;
            newPassword.SetCustomTypeFace(TypefaceStyle.Normal);
            newPassword.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            var confirmNewPasswordLabel = FindViewById<TextView>(Resource.Id.ConfirmNewPasswordLabel);
            confirmNewPasswordLabel.TextSize = (float)AppFontSizes.S;
            confirmNewPasswordLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            confirmNewPasswordLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            confirmNewPasswordLabel.Text = LocalizationResources.ConfirmPasswordLabelText;

            var confirmNewPassword = FindViewById<EditText>(Resource.Id.ConfirmNewPassword);
            confirmNewPassword.TextSize = (float)AppFontSizes.S;
            confirmNewPassword.SetCustomTypeFace(TypefaceStyle.Normal);
            confirmNewPassword.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            // The button's text colour is not changed here, so it keeps whatever the layout gives
            // it.
            var completeButton = FindViewById<Button>(Resource.Id.ChangePasswordButton);
            completeButton.TextSize = (float)AppFontSizes.S;
            completeButton.SetCustomTypeFace(TypefaceStyle.Normal);
            completeButton.Text = LocalizationResources.ChangePasswordButtonTitle;

            // Called after every view has been looked up and styled.
            SetBindings();
        }

        private void SetBindings()
        {
        }

        #endregion
    }
}
