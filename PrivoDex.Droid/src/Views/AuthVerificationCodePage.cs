/*
 * Shows the verification-code step of the auth wizard and decides at navigation time which auth
 * page hosts it. PresentationAttribute reads the requested view model's HostViewModelType and
 * returns a fragment presentation that is added to the back stack. The host is AuthSignInPage when
 * that type is AuthSignInViewModel, and AuthWelcomePage otherwise. When the view is created,
 * SetupView hides the back button, fills in the localized texts and applies the wizard styles
 * provided by the base page.
 */
namespace PrivoDex.Droid.Views
{
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using PrivoDex.Core.ApiLib.Extensions;
    using PrivoDex.Core.ApiLib.Localization;
    using PrivoDex.Core.ViewModels;
    using MvvmCross.Platforms.Android.Presenters.Attributes;
    using MvvmCross.Presenters;
    using MvvmCross.Presenters.Attributes;
    using MvvmCross.ViewModels;

    /// <summary>
    /// Auth Verification Code Page view.
    /// </summary>
    [Register("AuthVerificationCodePage")]
    public class AuthVerificationCodePage : BaseAuthWizardPage<AuthVerificationCodeViewModel>,
                                                IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthVerificationCodePage"/> class.
        /// </summary>
        public AuthVerificationCodePage() : base(Resource.Layout.AuthVerificationCodePage) { }

        /// <summary>
        /// Returns the requested presentation type.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            // The view model comes from the request itself, so the choice of host depends on the
            // HostViewModelType value the request carries.
            var viewModel = MvxViewModelRequestExtensions.GetViewModel<AuthVerificationCodeViewModel>(request);

            var attribute = new MvxFragmentPresentationAttribute()
            {
                AddToBackStack = true,
            };
            // This is an exact type match: only AuthSignInViewModel selects the sign-in page. Any
            // other host type, including a subclass of it, falls through to AuthWelcomePage.
            if (viewModel.HostViewModelType.Equals(typeof(AuthSignInViewModel)))
            {
                attribute.FragmentHostViewType = typeof(AuthSignInPage);
            }
            else
            {
                attribute.FragmentHostViewType = typeof(AuthWelcomePage);
            }

            return attribute;
        }

        /// <inheritdoc/>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthVerificationCodePage"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="trasfer">Java handle ownership.</param>
        protected AuthVerificationCodePage(System.IntPtr javaReference, JniHandleOwnership trasfer) : base(javaReference, trasfer) { }

        private void SetupView()
        {
            // Hide back button.
            BackButtonVisibility = ViewStates.Gone;

            // The description stack, button, input and guidance label get their look from the base
            // page's style helpers; only the texts are set directly here.
            var descriptionLabelStack = View.FindViewById<LinearLayout>(Resource.Id.DescriptionLabelStack);
            SetDescriptionLabelStackStyle(descriptionLabelStack);

            var description1Label = View.FindViewById<TextView>(Resource.Id.Description1Label);
            description1Label.Text = LocalizationResources.AuthInsertVerificationCodeDescriptionText;

            var nextButton = View.FindViewById<Button>(Resource.Id.NextButton);
            nextButton.Text = LocalizationResources.NextButtonTitle;
            SetPrimaryButtonStyle(nextButton);

            var codeEditText = View.FindViewById<EditText>(Resource.Id.CodeEditText);
            codeEditText.Hint = LocalizationResources.AuthVerificationCodeInputPlaceholderText;
            // The code field is emptied whenever the view is set up, so only the placeholder hint
            // shows until the user types.
            codeEditText.Text = null;
            SetInputEditTextStyle(codeEditText);

            var guidanceLabel = View.FindViewById<TextView>(Resource.Id.GuidanceLabel);
            SetGuidanceTextViewStyle(guidanceLabel);
        }
    }
}
