/*
 * Builds a dismissible page sheet, not added to the back stack, that shows guidance for scanning a
 * QR code and a share button. OnViewCreated runs the base setup, then SetupView sets texts, sizes,
 * colors and typefaces. SetBindings connects only the sheet's dismiss command, to the view model's
 * CloseViewCommand. The toolbar and the back button are both hidden.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Android.Runtime.Register("ShareThisAppPage")]
    [PageSheetFragmentPresentation(Behaviour = PageSheetBehaviour.Dismissible, AddToBackStack = false)]
    public class ShareThisAppPage : PageSheetContentFragment<ShareThisAppViewModel>
    {
        /// <summary>
        /// Hands the layout resource to the base fragment for inflation.
        /// </summary>
        public ShareThisAppPage() : base(Resource.Layout.ShareThisAppPage)
        {
                
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java object.
        /// </summary>
        protected ShareThisAppPage(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        private void SetupView()
        {
            var guidanceLabel = FindViewById<TextView>(Resource.Id.ScanQRGuidanceTextView);
            guidanceLabel.Text = LocalizationResources.ShareThisAppScanQRGuidanceLabel;
            // The scan guidance uses the XXXL size while the share guidance below uses XL, so the
            // scan text is set larger.
            guidanceLabel.TextSize = (float)AppFontSizes.XXXL;
            guidanceLabel.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            guidanceLabel.SetCustomTypeFace(guidanceLabel.Typeface.Style);

            var shareGuidanceTextView = FindViewById<TextView>(Resource.Id.ShareGuidanceTextView);
            shareGuidanceTextView.Text = LocalizationResources.ShareThisAppShareButtonGuidanceLabel;
            shareGuidanceTextView.TextSize = (float)AppFontSizes.XL;
            shareGuidanceTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            shareGuidanceTextView.SetCustomTypeFace(shareGuidanceTextView.Typeface.Style);

            var shareButton = FindViewById<AppCompatButton>(Resource.Id.ShareButton);
            shareButton.Text = LocalizationResources.ShareButton;
            shareButton.TextSize = (float)AppFontSizes.XL;

            // The button's icon tint and its text color both use the same fixed dark blue rather
            // than a theme color, so icon and label match.
            shareButton.CompoundDrawableTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.DarkBlue);
            shareButton.SetTextColor(Android.Graphics.Color.DarkBlue);

            shareButton.SetCustomTypeFace(shareButton.Typeface.Style);

            var qrContainer = FindViewById<LinearLayout>(Resource.Id.QRContainerView);
            // The QR area gets the theme gray as a flat background.
            qrContainer.Background = new ColorDrawable(AppColorTheme.AppGrayColor.ToPlatformColor());

            NavigationToolbarHidden = true;
            // With the toolbar and back button hidden, the bound DismissCommand is the only close
            // route this page wires up.
            BackButtonVisibility = ViewStates.Gone;
        }

        private void SetBindings()
        {
            var set = CreateBindingSet();
            set.Bind(this).For(page => page.DismissCommand).To(vm => vm.CloseViewCommand);
            set.Apply();
        }
    }
}
