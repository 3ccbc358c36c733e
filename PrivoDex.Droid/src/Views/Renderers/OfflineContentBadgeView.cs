/*
 * Badge of a feed item that is kept on the device: the offline-content icon tinted with the
 * theme's secondary colour. Its visibility is bound in its layout.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.OfflineContentBadgeView")]
    public class OfflineContentBadgeView : ImageView
    {
        public OfflineContentBadgeView(Context context) : this(context, null)
        {
        }

        public OfflineContentBadgeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetImageResource(Resource.Drawable.offlinecontenton24);
            Drawable?.SetColorFilterSrcAtop(AppConfigManager.Current.RemoteConfig.Colors.AppSecondaryColor.ToPlatformColor(), true);
        }

        protected OfflineContentBadgeView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
