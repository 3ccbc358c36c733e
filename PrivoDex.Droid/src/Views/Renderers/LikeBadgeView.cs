/*
 * Styles the count text of an inflated like counter with the app's small font size, custom
 * typeface and default theme text colour. Everything is applied once, when inflation finishes.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.LikeBadgeView")]
    public class LikeBadgeView : LinearLayout
    {
        public LikeBadgeView(Context context) : base(context)
        {
        }

        public LikeBadgeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public LikeBadgeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            // The view is found only once here and not kept in a field. A later theme change
            // therefore does not repaint it.
            TextView _count = FindViewById<TextView>(Resource.Id.Count);
            _count.TextSize = (float)AppFontSizes.S;
            _count.SetCustomTypeFace();
            _count.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
        }
    }
}
