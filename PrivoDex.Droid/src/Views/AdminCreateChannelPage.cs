/*
 * Builds the screen for entering a new channel's name, shown as a full-screen page sheet.
 * OnViewCreated first styles the views: it hides the parent's navigation toolbar and the back
 * button, sizes the channel icon, and sets up the next button, the name field and the guidance
 * text. It then binds the page's dismiss command to the view model.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Droid.Extensions;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib;

namespace PrivoDex.Droid.Views
{
    [RegisterAttribute("AdminCreateChannelPage")]
    [PageSheetFragmentPresentation(Behaviour = PageSheetBehaviour.FullscreenContentOnly)]
    public class AdminCreateChannelPage : PageSheetContentFragment<AdminCreateChannelViewModel>
    {
        #region Constructors

        public AdminCreateChannelPage() : base(Resource.Layout.AdminCreateChannelPage) { }

        /// <summary>
        /// JNI constructor that the Android runtime uses when it wraps an existing Java instance of
        /// this fragment.
        /// </summary>
        protected AdminCreateChannelPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #endregion


        #region Fragment Handling

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        private void SetupView()
        {
            // The toolbar is hidden only when the parent fragment implements INavigationFragment;
            // with any other parent, or none, it is left as it is.
            var navHost = ParentFragment as INavigationFragment;
            if (navHost != null)
                navHost.NavigationToolbarHidden = true;

            BackButton.Visibility = ViewStates.Gone;

            var channelIconImageView = FindViewById<MvxCachedImageView>(Resource.Id.ChannelIconImageView);
            // Decodes the icon at 120 dp converted to pixels, so the bitmap stays near its display
            // size; at a density of 2.0 that is 240 px on each side.
            channelIconImageView.DownsampleWidth = Context.ConvertDpToPx(120);
            channelIconImageView.DownsampleHeight = Context.ConvertDpToPx(120);

            var nextButton = FindViewById<Button>(Resource.Id.NextButton);
            nextButton.Text = LocalizationResources.NextButtonTitle;
            nextButton.TextSize = (float)AppFontSizes.XL;
            nextButton.SetPrimaryButtonStyle();

            var channelNameEditText = FindViewById<EditText>(Resource.Id.ChannelNameEditText);
            channelNameEditText.Hint = LocalizationResources.CreateChannelNameInputPlaceholder;
            // Starting with no text lets the localized hint show.
            channelNameEditText.Text = null;
            var borderSize = Context.ConvertDpToPx(1);
            var borderPadding = Context.ConvertDpToPx(15);
            channelNameEditText.TextSize = (float)AppFontSizes.XL;
            // Draws a 1 dp black border with 15 dp of padding; the casts cut the converted pixel
            // values down to whole pixels.
            channelNameEditText.SetBorder((int)borderSize, Android.Graphics.Color.Black,
                0, (int)borderPadding);
            // Reapplies the custom font while keeping the field's current style, such as bold or
            // italic.
            channelNameEditText.SetCustomTypeFace(channelNameEditText.Typeface.Style);

            var guidanceLabel = View.FindViewById<TextView>(Resource.Id.GuidanceLabel);
            guidanceLabel.Text = LocalizationResources.CreateChannelGuidanceText;
            guidanceLabel.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            guidanceLabel.TextSize = (float)AppFontSizes.XL;
            guidanceLabel.SetCustomTypeFace(guidanceLabel.Typeface.Style);
        }

        private void SetBindings()
        {
            var bindingSet = CreateBindingSet();

            // Dismissing the page goes through the view model's DismissViewCommand.
            bindingSet.Bind(this)
                .For(page => page.DismissCommand)
                .To((vm) => vm.DismissViewCommand);

            // None of the bindings declared on the set take effect until Apply is called.
            bindingSet.Apply();
        }

        #endregion
    }
}
