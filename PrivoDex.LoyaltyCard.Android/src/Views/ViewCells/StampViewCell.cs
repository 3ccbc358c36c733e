/*
 * Draws one stamp of the loyalty card as a circle whose look follows the bound Stamp's IsActive
 * flag. When built with attributes, as during inflation, the cell takes the current MvvmCross
 * binding context. Once inflation finishes, it styles the title and circle and binds both to
 * IsActive. ToggleValueConverters choose between two title colors and two oval drawables: a white
 * oval with a 3 dp gray outline, and an oval filled with the secondary color.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Converters;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using Xamarin.Essentials;
using static Android.Views.ViewGroup;
using Color = Android.Graphics.Color;

namespace PrivoDex.LoyaltyCard.Android.Views.ViewCells
{
    [Register("privodex.loyaltycard.android.views.viewcells.StampViewCell")]
    public class StampViewCell : global::Android.Widget.LinearLayout, MvvmCross.Binding.BindingContext.IMvxBindingContextOwner
    {
        #region Computed Properties

        private IAppColorTheme Colors => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor calls the base directly, so BindingContext stays unset when the cell is
        /// created from code.
        /// </summary>
        public StampViewCell(Context context) : base(context, null) { }
        public StampViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public StampViewCell(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        public StampViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            // Captures whichever binding context MvvmCross has current at this moment; SetBindings
            // relies on it once inflation finishes.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        public MvvmCross.Binding.BindingContext.IMvxBindingContext BindingContext
        {
            get;
            set;
        }

        protected StampViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            SetupView();
            SetBindings();
        }
        #endregion

        #region Overrides

        #endregion

        #region Event Handlers

        #endregion

        #region Methods

        private void SetupView()
        {
            var title = FindViewById<TextView>(Resource.Id.Title);
            title.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            title.TextSize = (float)AppFontSizes.XXXL;
            title.SetTypeface(title.Typeface, TypefaceStyle.Bold);
            title.SetCustomTypeFace(TypefaceStyle.Bold);
            // The title starts empty, and nothing in this cell sets its text.
            title.Text = null;

            var CircleContainer = FindViewById<LinearLayout>(Resource.Id.CircleContainer);
            // Starts with the outlined default oval so the circle has a look before the first
            // bound value arrives.
            CircleContainer.Background = CreateDefaultBackgroundDrawable();
        }

        private void SetBindings()
        {
            var title = FindViewById<TextView>(Resource.Id.Title);
            var circleContainer = FindViewById<LinearLayout>(Resource.Id.CircleContainer);

            var bindingSet = this.CreateBindingSet<StampViewCell, Stamp>();

            bindingSet.Bind(title)
                    .For(textView => textView.BindTextColor())
                    .To(vm => vm.IsActive)
                    .WithConversion(new ToggleValueConverter<Color>(Colors.AppSecondaryContrastColor.ToPlatformColor(), Colors.AppGrayColor.ToPlatformColor()));

            bindingSet.Bind(circleContainer)
                .For(viewGroup => viewGroup.Background)
                .To(vm => vm.IsActive)
                .WithConversion(new ToggleValueConverter<Drawable>(CreateIsActiveDrawable(), CreateDefaultBackgroundDrawable()));

            bindingSet.Apply();
        }

        private Drawable CreateDefaultBackgroundDrawable()
        {
            var backgroundDrawable = new GradientDrawable();
            backgroundDrawable.SetShape(ShapeType.Oval);
            backgroundDrawable.SetColor(Color.White);
            // The stroke is 3 dp converted through the context and cast down to whole pixels.
            backgroundDrawable.SetStroke((int)Context.ConvertDpToPx(3), Colors.AppGrayColor.ToPlatformColor());

            return backgroundDrawable;
        }

        private Drawable CreateIsActiveDrawable()
        {
            var backgroundDrawable = new GradientDrawable();
            backgroundDrawable.SetShape(ShapeType.Oval);
            // No stroke is set, so the active circle is a solid fill without the gray outline.
            backgroundDrawable.SetColor(Colors.AppSecondaryColor.ToPlatformColor());

            return backgroundDrawable;
        }

        #endregion
    }
}
