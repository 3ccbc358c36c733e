/*
 * Shows staff a customer's loyalty stamp card as a modal fragment with a close button. Once the
 * view exists, SetupView styles the title, free-items label, QR container and refresh button from
 * the remote color theme and fills their text from localized resources. SetBindings then ties the
 * free-items label color to the view model. Stamps sit in a three-column grid. The free-items
 * count is written into its label again whenever the view model's count changes.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PrivoDex.Controls.Droid.Constants;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Presenters.Attributes;
using PrivoDex.Controls.Droid.Views;
using PrivoDex.Controls.Droid.Views.ViewCells;
using PrivoDex.Controls.Droid.Views.ViewPagers;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.ViewModels.Interfaces;
using PrivoDex.LoyaltyCard.Shared.Controls;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using Xamarin.Essentials;
using Color = Android.Graphics.Color;

namespace PrivoDex.LoyaltyCard.Android.Views
{
    [Register("CardPage")]
    [ModalFragmentPresentation(ModalPresentationContainer.CloseButton)]
    public class CardPage : ContentFragment<CardViewModel>
    {
        #region Computed Properties

        /// <summary>
        /// Looked up through AppConfigManager on every access instead of being stored in a field.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;

        /// <summary>
        /// The count replaces the {0} placeholder through a plain string replace, so a count of 2
        /// puts 2 in its place.
        /// </summary>
        private string FreeItemsText => LocalizationResources.FreeItemsToRedeemLabel.Replace("{0}", ViewModel.TotalRedeemableItemsCount.ToString());

        #endregion

        #region Constructors

        // Standard constructor for where ever we need this view / fragment, no parameters
        public CardPage() : base(Resource.Layout.CardPage) { }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Styling runs before bindings so the bound text color on the free-items label
            // replaces the static default color set in SetupView.
            SetupView();

            SetBindings();
        }

        protected CardPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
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

            var loyaltyCardTitle = FindViewById<TextView>(Resource.Id.LoyaltyCardTitle);
            loyaltyCardTitle.Text = LocalizationResources.LoyaltyCardTitle;
            loyaltyCardTitle.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            loyaltyCardTitle.TextSize = (float)AppFontSizes.XXXL;
            loyaltyCardTitle.SetCustomTypeFace(TypefaceStyle.Bold);

            var freeItemsLabel = FindViewById<TextView>(Resource.Id.FreeItemsLabel);
            // SetBindings writes the text again when the count changes.
            freeItemsLabel.Text = FreeItemsText;
            freeItemsLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            freeItemsLabel.TextSize = (float)AppFontSizes.XL;
            freeItemsLabel.SetCustomTypeFace(TypefaceStyle.Bold);

            var stampRecyclerView = FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.StampCollection);
            // Three columns: seven stamps fill two full rows and one cell of a third.
            var layoutManager = new MvvmCross.DroidX.RecyclerView.MvxGuardedGridLayoutManager(Context, 3);
            stampRecyclerView.SetLayoutManager(layoutManager);

            var qrContainerView = FindViewById<LinearLayout>(Resource.Id.QRContainerView);
            qrContainerView.Background = new ColorDrawable(Colors.AppGrayColor.ToPlatformColor());

            var refreshButton = FindViewById<Button>(Resource.Id.RefreshButton);
            refreshButton.Text = LocalizationResources.RefreshButton;
            refreshButton.TextSize = (float)AppFontSizes.XXXL;
            refreshButton.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            // Android uses the first state set that matches, and the empty set matches every
            // state, so the plain enabled entry must stay last or it would hide the disabled and
            // pressed entries.
            int[][] states = new int[][] {
                new int[] { -global::Android.Resource.Attribute.StateEnabled }, // disabled
                new int[] { global::Android.Resource.Attribute.StatePressed }, // pressed
                new int[] {}  // enabled
            };

            // Colors pair with states by index. Disabled and pressed get the text color with its
            // alpha multiplied by 0.8, and the enabled state gets the full color.
            int[] colors = new int[] {
                Colors.DefaultTextColor.MultiplyAlpha(0.8f).ToPlatformColor(),
                Colors.DefaultTextColor.MultiplyAlpha(0.8f).ToPlatformColor(),
                Colors.DefaultTextColor.ToPlatformColor()
            };

            var theTintColours = new global::Android.Content.Res.ColorStateList(states, colors);
            // Tints only the button's compound drawables; the text keeps the single color set
            // above.
            refreshButton.CompoundDrawableTintList = theTintColours;
        }

        private void SetBindings()
        {
            var freeItemsLabel = FindViewById<TextView>(Resource.Id.FreeItemsLabel);

            var bindingSet = this.CreateBindingSet<CardPage, CardViewModel>();
            // The converter turns the view model's color value into a native Android color for the
            // text view.
            bindingSet.Bind(freeItemsLabel)
                    .For(textView => textView.BindTextColor())
                    .To(vm => vm.RedeemableItemsTextColor)
                    .WithConversion(new MvvmCross.Plugin.Color.MvxNativeColorValueConverter());

            bindingSet.Apply();

            ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(CardViewModel.TotalRedeemableItemsCount))
                {
                    freeItemsLabel.Text = FreeItemsText;
                }
            };
        }
        #endregion
    }
}
