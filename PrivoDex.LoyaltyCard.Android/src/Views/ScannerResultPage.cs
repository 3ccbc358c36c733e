/*
 * Shows staff the choice of what to do after a successful scan, as a modal fragment kept on the
 * back stack. When its view is created, SetupView sets the toolbar logo, fills the question label
 * and the cancel and stamp button texts from localized resources, and applies the theme color,
 * sizes and typefaces. ScannerResultActionsPage names this page as the fragment host it is shown
 * inside.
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
using PrivoDex.Controls.Droid.Framework;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Fragments;
using PrivoDex.Controls.Droid.Presenters.Hosts;
using PrivoDex.Controls.Droid.Presenters.Presenters;
using PrivoDex.Controls.Droid.ResourceHelpers;
using PrivoDex.Controls.Droid.Views;
using PrivoDex.Controls.Droid.Views.HeaderFooterViews;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.ViewModels;
using Xamarin.Essentials;
using Color = Android.Graphics.Color;

namespace PrivoDex.LoyaltyCard.Android.Views
{
    /// <summary>
    /// Registered under this Java class name so the Android runtime and layouts can refer to it.
    /// </summary>
    [Register("ScannerResultPage")]
    [ModalFragmentPresentation(AddToBackStack = true)]
    public class ScannerResultPage : ContentFragment<ScannerResultViewModel>
    {
        #region Computed Properties

        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;

        #endregion

        #region Constructors

        // Standard constructor for where ever we need this view / fragment, no parameters
        public ScannerResultPage() : base(Resource.Layout.ScannerResultPage) { }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        protected ScannerResultPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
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
            // Set custom title logo for this fragment
            SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));

            // Size, bold typeface and color match the question label on the actions page, so both
            // steps look alike.
            var questionMarkLabel = FindViewById<TextView>(Resource.Id.QuestionMarkLabel);
            questionMarkLabel.Text = LocalizationResources.WhatNowLabel;
            questionMarkLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            questionMarkLabel.TextSize = (float)AppFontSizes.XXXXL;
            questionMarkLabel.SetCustomTypeFace(TypefaceStyle.Bold);

            var cancelButton = FindViewById<Button>(Resource.Id.CancelButton);
            cancelButton.Text = LocalizationResources.CancelButton;
            // The buttons get only text and typeface here; their colors and backgrounds stay as
            // inflated from the layout.
            cancelButton.SetCustomTypeFace(TypefaceStyle.Normal);

            var redeemButton = FindViewById<Button>(Resource.Id.RedeemButton);
            // Unlike the cancel and stamp buttons, the redeem button gets no text here, only its
            // typeface.
            redeemButton.SetCustomTypeFace(TypefaceStyle.Normal);

            var stampButton = FindViewById<Button>(Resource.Id.StampButton);
            stampButton.Text = LocalizationResources.StampButton;
            stampButton.SetCustomTypeFace(TypefaceStyle.Normal);
        }
        #endregion
    }
}
