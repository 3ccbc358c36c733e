/*
 * Styles the text child of a feed item once its layout XML has been inflated, applying the app
 * font size, typeface and the remote default text colour to the HtmlText view, so every inflated
 * instance looks the same.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using System;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// The registered Java name lets layout XML refer to this class by that exact name.
    /// </summary>
    [Register("privodex.droid.views.renderers.ChannelFeedItemTextBlockView")]
    public class ChannelFeedItemTextBlockView : LinearLayout
    {
        public ChannelFeedItemTextBlockView(Context context)
            : base(context)
        {
        }

        public ChannelFeedItemTextBlockView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ChannelFeedItemTextBlockView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        protected ChannelFeedItemTextBlockView(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }
        
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // Returns null when the layout has no HtmlText child, and the next line would then
            // throw.
            var descriptionTextView = FindViewById<TextView>(Resource.Id.HtmlText);
            // A TextSize set this way is in scaled pixels.
            descriptionTextView.TextSize = AppFontSizes.M;
            descriptionTextView.SetCustomTypeFace(TypefaceStyle.Normal);
            descriptionTextView.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
        }
    }
}
