/*
 * Styles the badge's count text once its XML children are inflated, using a fixed font size, the
 * normal custom typeface and a remotely configured text colour.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// Registers this Java class name so that layout XML can declare the badge.
    /// </summary>
    [Register("privodex.droid.views.renderers.UnlikeBadgeView")]
    public class UnlikeBadgeView : LinearLayout
    {
        public UnlikeBadgeView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Layout inflation calls this constructor.
        /// </summary>
        public UnlikeBadgeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public UnlikeBadgeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            // The inflated layout must contain a TextView with id Count, or the styling calls
            // below throw.
            var countTextView = this.FindViewById<TextView>(Resource.Id.Count);
            countTextView.TextSize = (float)AppFontSizes.S;
            countTextView.SetCustomTypeFace(TypefaceStyle.Normal);
            countTextView.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
        }
    }
}
