/*
 * Colours the divider line of a feed item with the remotely configured grey once its XML has been
 * inflated; the colour is read from the current config each time an instance finishes inflating.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Core.Utilities;
using System;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{

    [Register("privodex.droid.views.renderers.ChannelFeedItemDividerBlockView")]
    public class ChannelFeedItemDividerBlockView : LinearLayout
    {
        public ChannelFeedItemDividerBlockView(Context context) : base(context)
        {
        }

        public ChannelFeedItemDividerBlockView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ChannelFeedItemDividerBlockView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected ChannelFeedItemDividerBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Android calls this only after inflating from XML, so an instance built purely in code
        /// never gets the grey.
        /// </summary>
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            var divider = FindViewById<Android.Views.View>(Resource.Id.Divider);
            // Replaces any background set in XML with a new solid colour drawable.
            divider.Background = new ColorDrawable(AppConfigManager.Current.RemoteConfig.Colors.AppGrayColor.ToPlatformColor());
        }
    }
}
