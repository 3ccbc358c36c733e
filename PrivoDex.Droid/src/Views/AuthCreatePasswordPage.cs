/*
 * Shows the password-creation step of the auth wizard as a fragment whose host view is picked from
 * the requesting view model at presentation time. When the view is created, SetupView fills the
 * description labels, the two password inputs, the guidance text and the finish button with
 * localized text and styling. SetBindings then ties the page's back button to the view model's
 * cancel-step command. PresentationAttribute works from the request alone, so it gets the view
 * model from the request rather than from the page.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Extensions;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Registers the class under this name for the Java side, so the Android runtime can create the
    /// fragment by that name.
    /// </summary>
    [Register(nameof(AuthCreatePasswordPage))]
    public class AuthCreatePasswordPage : BaseAuthWizardPage<AuthCreatePasswordViewModel>, IMvxOverridePresentationAttribute
    {
        public AuthCreatePasswordPage() :
            base(Resource.Layout.AuthCreatePasswordPage)
        {
        }

        /// <summary>
        /// Constructor for the Xamarin runtime when it wraps an existing Java instance; the
        /// layout-taking constructor above is the normal entry point.
        /// </summary>
        protected AuthCreatePasswordPage(IntPtr javaReference, JniHandleOwnership trasfer) :
            base(javaReference, trasfer)
        {
        }

        /// <summary>
        /// Builds the fragment presentation on each request, with AddToBackStack set so the back
        /// action returns to the previous wizard step. For example, a request from
        /// AuthSignInViewModel is hosted in AuthSignInPage, and every other host type is hosted in
        /// AuthWelcomePage.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var viewModel = request.GetViewModel<AuthCreatePasswordViewModel>();
            var attr = new MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute()
            {
                AddToBackStack = true,
            };

            // Exact type comparison, so a subclass of AuthSignInViewModel takes the welcome-page
            // branch.
            if (viewModel.HostViewModelType.Equals(typeof(AuthSignInViewModel)))
            {
                attr.FragmentHostViewType = typeof(AuthSignInPage);
            }
            else
            {
                attr.FragmentHostViewType = typeof(AuthWelcomePage);
            }

            return attr;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        #region Helpers

        private void SetupView()
        {
            var descriptionLabelStack = View.FindViewById<LinearLayout>(Resource.Id.DescriptionLabelStack);
            SetDescriptionLabelStackStyle(descriptionLabelStack);

            var descriptionLabel1 = View.FindViewById<TextView>(Resource.Id.Description1Label);
            descriptionLabel1.Text = LocalizationResources.AuthAlmostDoneDescriptionText;

            var descriptionLabel2 = View.FindViewById<TextView>(Resource.Id.Description2Label);
            descriptionLabel2.Text = LocalizationResources.AuthChooseAsPasswordDescriptionText;

            var nextButton = View.FindViewById<Button>(Resource.Id.NextButton);
            nextButton.Text = LocalizationResources.FinishButtonTitle;
            SetPrimaryButtonStyle(nextButton);

            var passwordEditText = View.FindViewById<EditText>(Resource.Id.PasswordEditText);
            passwordEditText.Hint = LocalizationResources.AuthPasswordInputPlaceholderText;
            // Text is set to null so each newly built view starts with an empty password field.
            passwordEditText.Text = null;
            SetInputEditTextStyle(passwordEditText, true);

            var confirmationPasswordEditText = View.FindViewById<EditText>(Resource.Id.ConfirmationPasswordEditText);
            confirmationPasswordEditText.Hint = LocalizationResources.AuthConfirmationPasswordInputPlaceholderText;
            confirmationPasswordEditText.Text = null;
            // The confirmation field gets the same treatment and style as the password field.
            SetInputEditTextStyle(confirmationPasswordEditText, true);

            var guidanceLabel = View.FindViewById<TextView>(Resource.Id.GuidanceLabel);
            guidanceLabel.Text = LocalizationResources.AuthPasswordGuidanceText;
            SetGuidanceTextViewStyle(guidanceLabel);
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<AuthCreatePasswordPage, AuthCreatePasswordViewModel>();

            // Binds to BackButtonCommand rather than to a button click, so pressing back cancels
            // this step through the view model instead of only popping the fragment.
            bindingSet.Bind(this).For(page => page.BackButtonCommand).To(vm => vm.CancelStepCommand);

            // None of the bindings in the set take effect until Apply is called.
            bindingSet.Apply();
        }

        #endregion
    }
}
