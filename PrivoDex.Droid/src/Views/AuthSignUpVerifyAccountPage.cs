/*
 * Shows the account verification step of sign-up inside the auth welcome host. It fills in the
 * description texts, the text and email buttons, the phone number field with its country dial code
 * drop-down, and the guidance label, then binds the back button to the view model's cancel step
 * command. The border of the phone field's container is black, or the warning colour while the
 * view model reports a validation error. A PropertyChanged handler added in OnViewCreated redraws
 * the border when HasValidationError changes. OnDestroyView removes that handler, and Dispose
 * removes it again.
 */
using System;
using System.ComponentModel;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using MvvmCross.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Placed inside the AuthWelcomePage host and added to the back stack, so going back pops this
    /// step.
    /// </summary>
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentation(
        FragmentHostViewType = typeof(AuthWelcomePage), AddToBackStack = true)]
    [RegisterAttribute("AuthSignUpVerifyAccountPage")]
    public class AuthSignUpVerifyAccountPage : BaseAuthWizardPage<AuthSignUpVerifyAccountViewModel>
    {
        #region Fields

        /// <summary>
        /// Ensures the unsubscribe and the base dispose run at most once.
        /// </summary>
        private bool _disposed = false;

        #endregion


        #region Constructors

        public AuthSignUpVerifyAccountPage() : base(Resource.Layout.AuthSignUpVerifyAccountPage) { }

        /// <summary>
        /// JNI constructor that the Android runtime uses when it wraps an existing Java instance of
        /// this fragment.
        /// </summary>
        protected AuthSignUpVerifyAccountPage(IntPtr javaReference, JniHandleOwnership trasfer) : base(javaReference, trasfer) { }

        #endregion


        #region Fragment Lifecycle

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();

            // The phone field border follows the view model's validation state; OnDestroyView
            // detaches this handler.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnDestroyView()
        {
            // This must run before the view is gone. After OnDestroyView the fragment's View is
            // null, so a late HasValidationError change would reach FindViewById on a null view.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            base.OnDestroyView();
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose call does nothing.
            if (_disposed)
                return;

            _disposed = true;

            // The view model is touched only on an explicit dispose, not from a finalizer, where
            // other managed objects may already be collected.
            if (disposing)
            {
                // Removing a handler that OnDestroyView already removed has no effect, so doing it
                // twice is harmless.
                this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            base.Dispose(disposing);
        }

        #endregion


        #region Private Methods

        private void SetupView()
        {
            var descriptionLabelStack = View.FindViewById<LinearLayout>(Resource.Id.DescriptionLabelStack);
            SetDescriptionLabelStackStyle(descriptionLabelStack);

            View.FindViewById<TextView>(Resource.Id.Description1Label).Text =
                LocalizationResources.AuthGreatDescriptionText;
            View.FindViewById<TextView>(Resource.Id.Description2Label).Text =
                LocalizationResources.AuthTextEmailVerificationDescriptionText;

            var textButton = View.FindViewById<Button>(Resource.Id.TextButton);
            textButton.Text = LocalizationResources.TextButtonTitle;
            SetPrimaryButtonStyle(textButton);

            var emailButton = View.FindViewById<Button>(Resource.Id.EmailButton);
            emailButton.Text = LocalizationResources.EmailButtonTitle;
            SetPrimaryButtonStyle(emailButton);

            var phoneNumberEditText = View.FindViewById<EditText>(Resource.Id.PhoneNumberEditText);
            phoneNumberEditText.Hint = LocalizationResources.AuthPhoneNumberInputPlaceholderText;
            phoneNumberEditText.Text = null;
            phoneNumberEditText.TextSize = (float)AppFontSizes.XL;
            phoneNumberEditText.SetCustomTypeFace(phoneNumberEditText.Typeface.Style);

            var phoneNumberContainer = View.FindViewById<View>(Resource.Id.PhoneNumberContainer);
            // Draws the first border from the current validation state, before any change event
            // arrives.
            UpdatePhoneNumberTextFieldBorder(phoneNumberContainer);

            var guidanceLabel = View.FindViewById<TextView>(Resource.Id.GuidanceLabel);
            guidanceLabel.Text = LocalizationResources.AuthEmailGuidanceText;
            SetGuidanceTextViewStyle(guidanceLabel);

            var dropDownListButton = View.FindViewById<DropDownListButton>(Resource.Id.DropDownListButton);
            dropDownListButton.TextSize = (float)AppFontSizes.XL;
            // The closed button shows only the dial code, or an empty title when nothing is
            // selected. Each list row shows the code in brackets and then the country name, for
            // example "(+1) Canada".
            dropDownListButton.SetTitleSelector<CountryDialCode>(item => item?.DialCode ?? "");
            dropDownListButton.SetRowTitleSelector<CountryDialCode>(item => $"({item?.DialCode}) {item?.Name}");
            dropDownListButton.SetCustomTypeFace(dropDownListButton.Typeface.Style);
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<AuthSignUpVerifyAccountPage, AuthSignUpVerifyAccountViewModel>();

            bindingSet.Bind(this)
                .For(page => page.BackButtonCommand)
                .To((vm) => vm.CancelStepCommand);

            bindingSet.Apply();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matching is on the literal property name, so this must be kept in step if the view
            // model's property is renamed.
            if (e.PropertyName.Equals("HasValidationError"))
            {
                // The container is looked up again on each change instead of being kept in a
                // field.
                var phoneNumberContainer = View.FindViewById<View>(Resource.Id.PhoneNumberContainer);
                UpdatePhoneNumberTextFieldBorder(phoneNumberContainer);
            }
        }

        private void UpdatePhoneNumberTextFieldBorder(View view)
        {
            var borderSize = Context.ConvertDpToPx(1);
            var borderPadding = Context.ConvertDpToPx(15);
            // The warning colour is used while HasValidationError is true, otherwise black. In
            // both cases the border is 1 dp wide with 15 dp of padding.
            var borderColor = ViewModel.HasValidationError ? AppColorTheme.AppWarnColor.ToPlatformColor() :
                Android.Graphics.Color.Black;
            view.SetBorder((int)borderSize, borderColor, 0, (int)borderPadding);
        }

        #endregion
    }
}
