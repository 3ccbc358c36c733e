/*
 * Shows the sign-in screen and chooses how it is presented from the requesting view model's wizard
 * state. The view model's IsWizardEntryView flag drives four things: the presentation style,
 * whether the back button and brand image appear, and whether a hardware back press is consumed.
 * When the view is created, the text, styles and cleared input fields are set first, then two
 * bindings connect the back button's visibility and command to the view model.
 */
using System;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using FFImageLoading.Cross;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

using PrivoDex.Core.ApiLib.Converters;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;

using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Register exposes the managed class to the Android runtime under this Java type name.
    /// </summary>
    [Register(nameof(AuthSignInPage))]
    public class AuthSignInPage : BaseAuthPage<AuthSignInViewModel>, IMvxOverridePresentationAttribute
    {
        #region Constructors

        public AuthSignInPage(): base(Resource.Layout.AuthSignInPage)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Picks the presentation per request. A wizard entry the user can dismiss opens as a
        /// full-screen page sheet, and a wizard entry the user cannot dismiss opens as a modal
        /// fragment. Any other request is pushed inside an AuthWelcomePage host and added to the
        /// back stack, so back returns to the previous page.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var viewModel = request.GetViewModel<AuthSignInViewModel>();
            if (viewModel.IsWizardEntryView)
            {
                if (viewModel.UserCanDismissWizard)
                    return new PageSheetFragmentPresentationAttribute { Behaviour = PageSheetBehaviour.FullScreenSheet };

                return new ModalFragmentPresentationAttribute();
            }
            
            return new MvxFragmentPresentationAttribute
            {
                FragmentHostViewType = typeof(AuthWelcomePage),
                AddToBackStack = true
            };
        }

        /// <summary>
        /// SetupView runs before SetBindings, so the one-off values and styles are already in place
        /// when the bindings take over the back button.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// In the wizard entry view a back press is always consumed by returning true, even when
        /// the wizard cannot be dismissed; only then does it fire the dismiss command, with false.
        /// Outside the wizard the base class decides.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (ViewModel.IsWizardEntryView)
            {
                if (ViewModel.UserCanDismissWizard)
                    ViewModel.DismissWizardCommand.Execute(false);

                return true;
            }
            
            return base.OnBackPressed();
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// The Android runtime calls this constructor when it wraps an existing Java instance of
        /// the page.
        /// </summary>
        protected AuthSignInPage(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership trasfer): base(javaReference, trasfer)
        {
        }

        private void SetupView()
        {
            // hide transparent action bar
            if (ParentFragment is INavigationFragment page)
                page.NavigationToolbarHidden = true;

            // adjust brand image view
            var brandImageView = View.FindViewById<MvxCachedImageView>(Resource.Id.BrandImageView);
            // Downsamples to the display width less 80 dp. For example, on a 1080 px wide display
            // at density 2.75, 80 dp is 220 px, which gives 860 px.
            brandImageView.DownsampleWidth = DeviceDisplay.MainDisplayInfo.Width - Context.ConvertDpToPx(80);
            brandImageView.DownsampleHeight = Context.ConvertDpToPx(100);
            brandImageView.Visibility = ViewModel.IsWizardEntryView ? ViewStates.Visible : ViewStates.Gone;

            // setup sign in message label
            var descriptionLabel = View.FindViewById<TextView>(Resource.Id.DescriptionLabel);
            // The message is copied once here rather than bound, so a later change in the view
            // model does not update the label.
            descriptionLabel.Text = ViewModel.AuthenticationContextMessage;
            descriptionLabel.Visibility = ViewModel.HasAuthenticationContextMessage ? ViewStates.Visible : ViewStates.Gone;
            SetDescriptionTextViewStyle(descriptionLabel);

            // setup sign in button
            var signInButton = View.FindViewById<Button>(Resource.Id.SignInButton);
            signInButton.Text = LocalizationResources.SignInButton;
            SetPrimaryButtonStyle(signInButton);

            // setup forgotten password button
            var forgottenPasswordButton = View.FindViewById<Button>(Resource.Id.ForgottenPasswordButton);
            forgottenPasswordButton.Text = LocalizationResources.ForgottenPasswordButton;
            SetSecondaryButtonStyle(forgottenPasswordButton);

            // setup email input field
            var emailEditText = View.FindViewById<EditText>(Resource.Id.EmailEditText);
            emailEditText.Hint = LocalizationResources.AuthEmailInputPlaceholderText;
            // Clearing both fields means each newly created view starts with empty input instead
            // of restored text.
            emailEditText.Text = null;
            SetInputEditTextStyle(emailEditText, false);

            // setup password input field
            var passwordEditText = View.FindViewById<EditText>(Resource.Id.PasswordEditText);
            passwordEditText.Hint = LocalizationResources.AuthPasswordInputPlaceholderText;
            passwordEditText.Text = null;
            SetInputEditTextStyle(passwordEditText, false);
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<AuthSignInPage, AuthSignInViewModel>();

            // The boolean wizard flag is converted to one of the two ViewStates given to
            // ToggleValueConverter, so the back button shows or hides with the wizard state.
            set.Bind(this)
               .For(page => page.BackButtonVisibility)
               .To(vm => vm.IsWizardEntryView)
               .WithConversion(new ToggleValueConverter<ViewStates>(ViewStates.Gone, ViewStates.Visible));

            set.Bind(this)
               .For(page => page.BackButtonCommand)
               .To(vm => vm.CancelCommand);

            // None of the bindings above take effect until Apply is called.
            set.Apply();
        }

        #endregion
    }
}
