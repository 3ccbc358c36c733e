/*
 * Styles the count label of a comment badge after its layout is inflated. It applies the small
 * font size, the regular custom typeface and the default text color from the remote-config theme.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.Views;
using Android.Graphics;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.CommentBadgeView")]
    public class CommentBadgeView : LinearLayout
    {
        public CommentBadgeView(Context context) : base(context) { }
        public CommentBadgeView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CommentBadgeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected CommentBadgeView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // The layout must contain a TextView with the Count id, because it is styled without a
            // null check.
            var textView = FindViewById<TextView>(Resource.Id.Count);

            textView.TextSize = (float)AppFontSizes.S;
            textView.SetCustomTypeFace(TypefaceStyle.Normal);
            // The color comes from the remote config current at inflate time; later config changes
            // do not restyle a badge that is already inflated.
            textView.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
        }
    }
}
