/*
 * Full-name step of the sign-up wizard, presented inside the AuthWelcomePage host with back-stack
 * support. OnViewCreated fills the description texts, next button and name field with localized
 * strings and the base wizard page's styles. It then binds the back button to the view model's
 * CancelStepCommand.
 */
using System;
using System.Linq.Expressions;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Auth sign up full name step
    /// </summary>
    [MvxFragmentPresentation(FragmentHostViewType = typeof(AuthWelcomePage), AddToBackStack = true)]
    [Register(nameof(AuthSignUpFullNamePage))]
    public class AuthSignUpFullNamePage : BaseAuthWizardPage<AuthSignUpFullNameViewModel>
    {
        /// <summary>
        /// Passes the layout resource to the base wizard page, which inflates it.
        /// </summary>
        public AuthSignUpFullNamePage() : base(Resource.Layout.AuthSignUpFullNamePage)
        {
        }

        /// <summary>
        /// Constructor used by the Xamarin.Android runtime to wrap an existing Java instance.
        /// </summary>
        protected AuthSignUpFullNamePage(nint javaReference, JniHandleOwnership trasfer) : base(javaReference, trasfer)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        #region Private methods

        /// <summary>
        /// Runs after the view is inflated and looks up each control through the fragment's View.
        /// The description stack and each control get their style through the base page's helpers.
        /// </summary>
        private void SetupView()
        {
            LinearLayout descriptionLabelStack = View.FindViewById<LinearLayout>(Resource.Id.DescriptionLabelStack);

            SetDescriptionLabelStackStyle(descriptionLabelStack);

            TextView description1Label = View.FindViewById<TextView>(Resource.Id.Description1Label);
            description1Label.Text = LocalizationResources.AuthHelloThereDescriptionText;

            TextView description2Label = View.FindViewById<TextView>(Resource.Id.Description2Label);
            description2Label.Text = LocalizationResources.AuthWhatsYourNameDescriptionText;

            Button nextButton = View.FindViewById<Button>(Resource.Id.NextButton);
            nextButton.Text = LocalizationResources.NextButtonTitle;

            SetPrimaryButtonStyle(nextButton);

            EditText fullNameEditText = View.FindViewById<EditText>(Resource.Id.FullNameEditText);
            fullNameEditText.Hint = LocalizationResources.AuthFullNameInputPlaceholderText;
            // Clears any text the layout might provide, so the field starts empty and shows only
            // its hint.
            fullNameEditText.Text = null;

            SetInputEditTextStyle(fullNameEditText, false);
        }

        /// <summary>
        /// The page's BackButtonCommand is bound to CancelStepCommand, so the back button cancels
        /// this step instead of simply popping it. Apply activates the binding.
        /// </summary>
        private void SetBindings()
        {
            MvxFluentBindingDescriptionSet<AuthSignUpFullNamePage, AuthSignUpFullNameViewModel> bindingSet = this.CreateBindingSet<AuthSignUpFullNamePage, AuthSignUpFullNameViewModel > ();

            bindingSet
                .Bind(this)
                .For(page => page.BackButtonCommand)
                .To(vm => vm.CancelStepCommand);

            bindingSet.Apply();
        }

        #endregion
    }
}
