/*
 * Styles a LinearLayout cell once its XML children have been inflated. It gives the Title text
 * view large bold gray text with no text set. It gives the CircleContainer layout a white oval
 * background with a gray outline. Colors are read from the remote config's color theme, resolved
 * through the MvvmCross IoC container.
 */
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib;

namespace PrivoDex.LoyaltyCard.Android.Views.ViewCells
{
    [global::Android.Runtime.Register("privodex.loyaltycard.android.views.viewcells.NumberedButtonViewCell")]
    public class NumberedButtonViewCell : LinearLayout
    {
        /// <summary>
        /// Resolved again on every read, so IAppConfigManager must be registered before the view
        /// inflates.
        /// </summary>
        private IAppColorTheme Colors => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        public NumberedButtonViewCell(Context context) : base(context)
        {
        }

        public NumberedButtonViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public NumberedButtonViewCell(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public NumberedButtonViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)  : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Used by the Xamarin runtime to wrap an existing Java instance.
        /// </summary>
        protected NumberedButtonViewCell(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

      

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // Must run after base.OnFinishInflate, because the Title and CircleContainer children
            // can only be found once inflation has finished.
            SetupView();
        }

        private void SetupView()
        {
            var txtTitle = FindViewById<TextView>(Resource.Id.Title);
            var circleContainer = FindViewById<LinearLayout>(Resource.Id.CircleContainer);

            txtTitle.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            txtTitle.TextSize = (float)AppFontSizes.XXXL;
            txtTitle.SetTypeface(txtTitle.Typeface, TypefaceStyle.Bold);
            txtTitle.SetCustomTypeFace(TypefaceStyle.Bold);
            txtTitle.Text = null;

            circleContainer.Background = CreateDefaultBackgroundDrawable();
        }

        private Drawable CreateDefaultBackgroundDrawable()
        {
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Oval);
            gradientDrawable.SetColor(Color.White);
            // The outline width is given as 3 dp and converted to pixels for the current screen.
            gradientDrawable.SetStroke((int)Context.ConvertDpToPx(3f), Colors.AppGrayColor.ToPlatformColor());

            return gradientDrawable;
        }

    }
}
