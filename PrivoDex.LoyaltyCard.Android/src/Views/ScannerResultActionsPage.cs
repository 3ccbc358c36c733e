/*
 * Asks staff how many items to stamp or redeem and shows a three-column grid of numbered buttons.
 * It is presented inside ScannerResultPage as its host and added to the back stack. SetupView
 * hides the navigation icon and styles the question label like the previous step. It also picks
 * the label's text from the view model's selected action.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PrivoDex.Controls.Droid.Adapters;
using PrivoDex.Controls.Droid.Constants;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Views;
using PrivoDex.Controls.Droid.Views.HeaderFooterViews;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.ViewModels;
using PrivoDex.Controls.Droid.ResourceHelpers;
using PrivoDex.Controls.Droid.Framework;
using PrivoDex.Controls.Droid.Fragments;
using PrivoDex.Controls.Droid.Presenters.Presenters;
using PrivoDex.Controls.Droid.Presenters.Attributes;
using PrivoDex.Controls.Droid.Presenters.Hosts;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using Xamarin.Essentials;

namespace PrivoDex.LoyaltyCard.Android.Views
{
    /// <summary>
    /// The host type makes ScannerResultPage the container this fragment is shown in.
    /// </summary>
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentation(FragmentHostViewType = typeof(ScannerResultPage), AddToBackStack = true)]
    public class ScannerResultActionsPage : ContentFragment<ScannerResultActionsViewModel>
    {
        #region Computed Properties

        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;

        #endregion

        #region Constructors

        // Standard constructor for where ever we need this view / fragment, no parameters
        public ScannerResultActionsPage() : base(Resource.Layout.ScannerResultActionsPage) { }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        protected ScannerResultActionsPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #endregion

        #region Overrides

        #endregion

        #region Event Handlers

        #endregion

        #region Methods

        private void SetupView()
        {
            // This step hides the navigation icon, which the other pages keep.
            HidesNavigationIcon = true;

            // Set custom title logo for this fragment
            SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));

            // Set Content
            var questionMarkLabel = FindViewById<TextView>(Resource.Id.QuestionMarkLabel);
            questionMarkLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            questionMarkLabel.TextSize = (float)AppFontSizes.XXXXL;
            questionMarkLabel.SetCustomTypeFace(TypefaceStyle.Bold);
            // Any action other than Stamp shows the redeem wording. The choice is read once here,
            // so a later change of SelectedAction does not update the label.
            questionMarkLabel.Text = ViewModel.SelectedAction == StaffLoyaltyCardActions.Stamp ? LocalizationResources.StampHowManyItemsLabel : LocalizationResources.RedeemHowManyItemsLabel;

            var numberedButtonsCollection = FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.NumberedButtonCollection);
            // Three columns: nine numbered buttons fill three rows, and a tenth would start a
            // fourth.
            var layoutManager = new MvvmCross.DroidX.RecyclerView.MvxGuardedGridLayoutManager(Context, 3);
            numberedButtonsCollection.SetLayoutManager(layoutManager);
        }
        #endregion
    }
}
