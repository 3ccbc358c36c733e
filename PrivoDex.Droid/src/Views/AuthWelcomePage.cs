/*
 * First page of the authentication wizard, offering sign-in and sign-up buttons under a brand
 * image. The view model decides two things: whether the page opens as a dismissible page sheet or
 * as a modal, and whether the hardware back key may dismiss the wizard. The description text
 * appears only when the view model carries an authentication context message. The back button's
 * visibility is bound to IsWizardEntryView.
 */
using System;
using System.Linq.Expressions;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib.Attributes;
using PrivoDex.Core.ApiLib.Converters;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(AuthWelcomePage))]
    public class AuthWelcomePage : BaseAuthPage<AuthWelcomeViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Passes the layout resource to the base auth page, which inflates it.
        /// </summary>
        public AuthWelcomePage() : base(Resource.Layout.AuthWelcomePage)
        {
        }

        /// <summary>
        /// Constructor used by the Xamarin.Android runtime to wrap an existing Java instance.
        /// </summary>
        protected AuthWelcomePage(nint javaReference, JniHandleOwnership trasfer) : base(javaReference, trasfer)
        {
        }

        /// <summary>
        /// Reads the view model from the request before the page is shown. With
        /// UserCanDismissWizard true, the page opens as a page sheet; with false, it opens as a
        /// modal fragment.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            AuthWelcomeViewModel viewModel = request.GetViewModel<AuthWelcomeViewModel>();

            if (viewModel.UserCanDismissWizard)
            {
                return new PageSheetFragmentPresentationAttribute()
                {
                    Behaviour = PageSheetBehaviour.PageSheet
                };
            }

            return new ModalFragmentPresentationAttribute();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// Always returns true, so the system back press is consumed and never pops this page on
        /// its own. Only when UserCanDismissWizard is true does it run DismissWizardCommand with
        /// false; otherwise back does nothing.
        /// </summary>
        public override bool OnBackPressed()
        {
            AuthWelcomeViewModel viewModel = ViewModel;

            if (viewModel.UserCanDismissWizard)
            {
                viewModel.DismissWizardCommand.Execute(false);
            }

            return true;
        }

        #region Private methods

        private void SetupView()
        {
            // Hides the host's navigation toolbar so only this page's own chrome shows.
            if (ParentFragment is INavigationFragment navigationFragment)
            {
                navigationFragment.NavigationToolbarHidden = true;
            }

            MvxCachedImageView brandImageView = View.FindViewById<MvxCachedImageView>(Resource.Id.BrandImageView);
            // Limits the decoded brand image to the display width in pixels minus 80 dp, and to
            // 100 dp in height.
            brandImageView.DownsampleWidth = DeviceDisplay.MainDisplayInfo.Width - Context.ConvertDpToPx(80);
            brandImageView.DownsampleHeight = Context.ConvertDpToPx(100);

            TextView descriptionLabel = View.FindViewById<TextView>(Resource.Id.DescriptionLabel);
            descriptionLabel.Text = ViewModel.AuthenticationContextMessage;
            // Gone, unlike Invisible, also removes the label's layout space when there is no
            // context message.
            descriptionLabel.Visibility = ViewModel.HasAuthenticationContextMessage ? ViewStates.Visible : ViewStates.Gone;

            SetDescriptionTextViewStyle(descriptionLabel);

            Button signInButton = View.FindViewById<Button>(Resource.Id.SignInButton);
            signInButton.Text = LocalizationResources.SignInButton;

            SetPrimaryButtonStyle(signInButton);

            TextView signUpLabel = View.FindViewById<TextView>(Resource.Id.SignUpLabel);
            signUpLabel.Text = LocalizationResources.WelcomePageSignUpLabel;

            SetGuidanceTextViewStyle(signUpLabel);

            Button signUpButton = View.FindViewById<Button>(Resource.Id.SignUpButton);
            signUpButton.Text = LocalizationResources.SignUpButton;

            SetSecondaryButtonStyle(signUpButton);
        }

        private void SetBindings()
        {
            MvxFluentBindingDescriptionSet<AuthWelcomePage, AuthWelcomeViewModel> bindingSet = this.CreateBindingSet<AuthWelcomePage, AuthWelcomeViewModel>();

            // IsWizardEntryView drives the back button's visibility through a ToggleValueConverter
            // built with Gone and Visible. Apply then activates the binding.
            bindingSet
                .Bind(this)
                .For(page => page.BackButtonVisibility)
                .To(vm => vm.IsWizardEntryView)
                .WithConversion(new ToggleValueConverter<ViewStates>(ViewStates.Gone, ViewStates.Visible));

            bindingSet.Apply();
        }

        #endregion
    }
}
