/*
 * Styles a menu row once its layout has been inflated. The Title text view gets the app's medium
 * font size and the custom normal typeface. Its text colour is the default text colour from the
 * remote configuration's colour theme.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Register("privodex.droid.views.viewcells.MoreMenuItemViewCell")]
    public class MoreMenuItemViewCell : LinearLayout
    {
        /// <summary>
        /// The shorter constructors chain down to the three-argument one, passing null attributes
        /// and a default style of zero.
        /// </summary>
        public MoreMenuItemViewCell(Context context) : this(context, null)
        {
        }

        public MoreMenuItemViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public MoreMenuItemViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected MoreMenuItemViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // This lookup works here because OnFinishInflate runs after the row's children have
            // been inflated.
            var titleTextView = FindViewById<TextView>(Resource.Id.Title);
            titleTextView.TextSize = AppFontSizes.M;
            titleTextView.SetCustomTypeFace(TypefaceStyle.Normal);
            titleTextView.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
        }

    }
}
