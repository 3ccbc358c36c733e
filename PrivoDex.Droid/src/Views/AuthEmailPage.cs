/*
 * Shows the auth wizard step that asks for an email address. The presentation override picks which
 * host fragment the page is pushed into, based on the view model's host type. In OnViewCreated the
 * base wizard page first adds and binds its step indicator. This page then fills in its own
 * labels, input and button, and binds the back command.
 */
using System;
using Android.Runtime;
using Android.Widget;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(AuthEmailPage))]
    public class AuthEmailPage : BaseAuthWizardPage<AuthEmailViewModel>, IMvxOverridePresentationAttribute
    {
        public AuthEmailPage() : base(Resource.Layout.AuthEmailPage)
        {
        }

        protected AuthEmailPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// MvvmCross calls this instead of reading a class attribute, so the host is chosen per
        /// request. A view model whose host is AuthSignInViewModel lands in AuthSignInPage, and any
        /// other host type lands in AuthWelcomePage. Both cases are added to the back stack, so
        /// Back returns to the previous step.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var viewModel = request.GetViewModel<AuthEmailViewModel>();

            var presentationAttribute = new MvxFragmentPresentationAttribute
            {
                AddToBackStack = true
            };

            if (viewModel.HostViewModelType.Equals(typeof(AuthSignInViewModel)))
            {
                presentationAttribute.FragmentHostViewType = typeof(AuthSignInPage);
            }
            else
            {
                presentationAttribute.FragmentHostViewType = typeof(AuthWelcomePage);
            }

            return presentationAttribute;
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            // The base call must come first because it builds the step indicator and binds it.
            // This class's SetupView and SetBindings are separate private methods, not overrides
            // of the base ones.
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        private void SetupView()
        {
            var labelStackView = View.FindViewById<LinearLayout>(Resource.Id.DescriptionLabelStack);
            SetDescriptionLabelStackStyle(labelStackView);

            var description1Label = View.FindViewById<TextView>(Resource.Id.Description1Label);
            if (!string.IsNullOrEmpty(ViewModel.Name))
            {
                // Replace swaps only the literal token. With Name "Ann", a text such as "Thanks,
                // {0}" becomes "Thanks, Ann". With no name, the label is removed from the layout
                // instead.
                description1Label.Text = LocalizationResources.AuthThanksUserNameDescriptionText.Replace("{0}", ViewModel.Name);
            }
            else
            {
                description1Label.RemoveFromParent(false);
            }

            var description2Label = View.FindViewById<TextView>(Resource.Id.Description2Label);
            description2Label.Text = LocalizationResources.AuthWhatsYourEmailDescriptionText;

            var nextButton = View.FindViewById<Button>(Resource.Id.NextButton);
            nextButton.Text = LocalizationResources.NextButtonTitle;
            SetPrimaryButtonStyle(nextButton);

            var emailEditText = View.FindViewById<EditText>(Resource.Id.EmailEditText);
            emailEditText.Hint = LocalizationResources.AuthEmailInputPlaceholderText;
            // Cleared so the field starts empty, with only the hint showing.
            emailEditText.Text = null;
            SetInputEditTextStyle(emailEditText, true);

            var guidanceLabel = View.FindViewById<TextView>(Resource.Id.GuidanceLabel);
            guidanceLabel.Text = LocalizationResources.AuthEmailGuidanceText;
            SetGuidanceTextViewStyle(guidanceLabel);
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<AuthEmailPage, AuthEmailViewModel>();

            set.Bind(this).For(page => page.BackButtonCommand)
               .To(vm => vm.CancelStepCommand);

            set.Apply();
        }
    }
}
