/*
 * Shows a popup modally as a page sheet. Its content blocks come from the view model's
 * PopupContent. OnViewCreated sets up the view and subscribes to the parent sheet's DismissEvent.
 * OnResume builds the blocks once per created view, guarded by a flag. Closing the sheet, pressing
 * back or dismissing the parent all execute the view model's CloseCommand.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views;
using PrivoDex.Core;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Droid.Extensions;

namespace PrivoDex.Droid.Views
{
    [Register("ForcedPopupPage")]
    [PageSheetFragmentPresentation(Behaviour = PageSheetBehaviour.Modal)]
    public class ForcedPopupPage : ContentFragment<ForcedPopupViewModel>
    {
        public ForcedPopupPage() : base(Resource.Layout.ForcedPopupPage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The flag is reset for each new view, so a recreated view gets its content built
            // again in the next OnResume.
            _isContentRenderingInitialized = false;
            SetupView();

            // register for parent fragment dismiss event
            ((PrivoDex.Droid.Controls.NavigationPageSheetFragment)ParentFragment).DismissEvent -= StartupWelcomeContentPage_DismissEvent;
            ((PrivoDex.Droid.Controls.NavigationPageSheetFragment)ParentFragment).DismissEvent += StartupWelcomeContentPage_DismissEvent;
        }

        /// <summary>
        /// The dismiss handler is detached before closing, so the same close is not triggered again
        /// through the sheet's dismissal.
        /// </summary>
        public override bool OnBackPressed()
        {
            // unregister for parent fragment dismiss event
            ((PrivoDex.Droid.Controls.NavigationPageSheetFragment)ParentFragment).DismissEvent -= StartupWelcomeContentPage_DismissEvent;

            ViewModel.CloseCommand.Execute();
            return true;
        }

        public override void OnResume()
        {
            base.OnResume();

            // InitContent runs on every resume but builds the content only once per view.
            InitContent();
        }

        // Needed for Xamarin
        protected ForcedPopupPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region IDisposable Support

        private bool _disposed = false; // To detect redundant calls

        /// <summary>
        /// On disposal the dismiss handler is detached from the parent sheet, so it stops calling
        /// into this page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                // Dispose of managed resources.
                // unregister for parent fragment dismiss event
                ((PrivoDex.Droid.Controls.NavigationPageSheetFragment)ParentFragment).DismissEvent -= StartupWelcomeContentPage_DismissEvent;
            }

            base.Dispose(disposing);
        }

        #endregion

        private void SetupView()
        {
            // Finalize the text of view elements
            var nextButton = FindViewById<Button>(Resource.Id.NextButton);
            // The localized button text is shown in upper case.
            nextButton.Text = LocalizationResources.GotItButtonTitle.ToUpper();
            SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));
        }

        /// <summary>
        /// Dismissing the parent sheet closes the popup through the same view model command that
        /// back uses.
        /// </summary>
        private void StartupWelcomeContentPage_DismissEvent(object sender, EventArgs e)
        {
            ViewModel.CloseCommand.Execute();
        }

        private volatile bool _isContentRenderingInitialized = default;

        /// <summary>
        /// Builds each popup content block into a view and stacks it full width with wrap-content
        /// height in the order given. The host Context is cast to IMvxLayoutInflaterHolder to
        /// inflate the block views.
        /// </summary>
        private void InitContent()
        {
            if (_isContentRenderingInitialized)
            {
                return;
            }
            _isContentRenderingInitialized = true;

            var contentStack = FindViewById<LinearLayout>(Resource.Id.ContentStack);
            foreach (var contentBlock in ViewModel.PopupContent.Blocks)
            {
                var contentBlockView = contentBlock.ToBlockView(this.Context, (IMvxLayoutInflaterHolder)this.Context, ViewModel);
                contentStack.AddView(contentBlockView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }
    }
}
