/*
 * Styles a row with an image and a title once the layout inflates, setting the image decode size
 * and the title's size, color and typeface; colors come from the remote configuration.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    /// <summary>
    /// Fixed Java class name used to create this view from layout XML.
    /// </summary>
    [Android.Runtime.Register("privodex.droid.views.viewcells.StockImageViewCell")]
    public class StockImageViewCell : LinearLayout
    {
        /// <summary>
        /// Resolved from the MvvmCross container again on every read.
        /// </summary>
        IAppColorTheme AppColorTheme => Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig.Colors;

        /// <summary>
        /// Constructors chain with null attributes and zero style values down to the four-argument
        /// base call.
        /// </summary>
        public StockImageViewCell(Context context) : this(context, null)
        {
        }

        public StockImageViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public StockImageViewCell(Context context, IAttributeSet attrs, int defStyleAttr) : this(context,attrs,defStyleAttr,0)
        {
        }

        public StockImageViewCell(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected StockImageViewCell(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            // Children are available only after this; a missing id makes the lookups below return
            // null.
            base.OnFinishInflate();

            //Stock Image
            FFImageLoading.Cross.MvxCachedImageView imageView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.StockImageIcon);
            // Only a decode size is set here, with no placeholders or circle crop, unlike the user
            // rows.
            imageView.DownsampleWidth = 36;
            imageView.DownsampleHeight = 36;

            //Title
            TextView titleTextView = FindViewById<TextView>(Resource.Id.TitleTextView);
            titleTextView.TextSize = (float)AppFontSizes.M;
            titleTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            titleTextView.SetCustomTypeFace(titleTextView.Typeface.Style);
        }


    }
}
