/*
 * Styles a channel row with an icon, name, checkbox and separator after its layout is inflated,
 * taking colors from the current remote config. Nothing here binds data.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Android.Runtime.Register("privodex.droid.views.viewcells.ChannelNotificationsViewCell")]
    public class ChannelNotificationsViewCell : RelativeLayout
    {
        /// <summary>
        /// Read from AppConfigManager.Current on each access rather than cached.
        /// </summary>
        private Core.ApiLib.Models.ValueObjects.IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        /// <summary>
        /// The chained constructors end in the three-argument base call, with null attributes and
        /// default style 0.
        /// </summary>
        public ChannelNotificationsViewCell(Context context) : this(context, null)
        {
        }

        public ChannelNotificationsViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ChannelNotificationsViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected ChannelNotificationsViewCell(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            // Child views exist only after inflation, so the lookups must follow the base call.
            base.OnFinishInflate();

            var iconView = FindViewById<MvxCachedImageView>(Resource.Id.ChannelIcon);
            // Width and height come from the same dimension resource, so the icon decodes square;
            // one placeholder covers both loading and error.
            iconView.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.ChannelNotificationsIconSize);
            iconView.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.ChannelNotificationsIconSize);
            iconView.LoadingPlaceholderImagePath = "res:defaultchannelicon104.png";
            iconView.ErrorPlaceholderImagePath = "res:defaultchannelicon104.png";

            var nameTextView = FindViewById<TextView>(Resource.Id.ChannelName);
            nameTextView.TextSize = (float)AppFontSizes.S;
            nameTextView.SetCustomTypeFace(TypefaceStyle.Normal);
            nameTextView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            var checkBox = FindViewById<Android.Widget.CheckBox>(Resource.Id.CheckBox);
            // The tint is a single-color list, so every checkbox state shows the secondary color.
            checkBox.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Colors.AppSecondaryColor.ToPlatformColor());

            var separator = FindViewById<Android.Views.View>(Resource.Id.Separator);
            // The separator is painted as a flat block of the theme gray.
            separator.Background = new Android.Graphics.Drawables.ColorDrawable(Colors.AppGrayColor.ToPlatformColor());
        }
    }
}
