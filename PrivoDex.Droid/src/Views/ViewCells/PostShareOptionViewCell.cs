/*
 * Styles a channel row and fades its content when the user cannot publish to that channel. The
 * three-argument constructor captures the MvvmCross binding context active during inflation;
 * OnFinishInflate then styles the icon, name and separator and binds the content layout's alpha to
 * the whole Channel through DisabledAlphaValueConverter, which delegates the publish check to
 * ChannelUserCanPublishValueConverter.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Converters;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.ViewCells
{
    [Register("privodex.droid.views.viewcells.PostShareOptionViewCell")]
    public class PostShareOptionViewCell : RelativeLayout, IMvxBindingContextOwner
    {
        /// <summary>
        /// Read through the static AppConfigManager.Current on each access, not through the IoC
        /// container.
        /// </summary>
        IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        public PostShareOptionViewCell(Context context) : this(context, null)
        {
        }

        public PostShareOptionViewCell(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public PostShareOptionViewCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Takes the binding context current while the layout is inflated; the binding set
            // created in OnFinishInflate uses it.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        public IMvxBindingContext BindingContext { get; set; }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            //Channel Image
            FFImageLoading.Cross.MvxCachedImageView channelImageView = FindViewById<FFImageLoading.Cross.MvxCachedImageView>(Resource.Id.ChannelIcon);
            // Decode size comes from a dimension resource, which GetDimension returns already in
            // pixels as a float.
            channelImageView.DownsampleWidth = Context.Resources.GetDimension(Resource.Dimension.PostShareOptionIconSize);
            channelImageView.DownsampleHeight = Context.Resources.GetDimension(Resource.Dimension.PostShareOptionIconSize);
            channelImageView.LoadingPlaceholderImagePath = "res:defaultchannelicon104.png";
            channelImageView.ErrorPlaceholderImagePath = "res:defaultchannelicon104.png";

            //Channel Name
            TextView channelNameTextView = FindViewById<TextView>(Resource.Id.ChannelName);
            channelNameTextView.TextSize = (float)AppFontSizes.S;
            channelNameTextView.SetCustomTypeFace(TypefaceStyle.Normal);
            channelNameTextView.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());

            //Separator
            FindViewById<View>(Resource.Id.Separator).Background = new ColorDrawable(Colors.AppGrayColor.ToPlatformColor());

            var bindSet = this.CreateBindingSet<PostShareOptionViewCell, Channel>();
            View contentLayout = FindViewById<View>(Resource.Id.ContentLinearLayout);
            // Binds to the Channel itself, so each new data context recomputes the alpha; for
            // example, a channel the user cannot publish to gives 0.5.
            bindSet.Bind(contentLayout).For(view => view.Alpha)
                                       .To(vm => vm)
                                       .WithConversion(new DisabledAlphaValueConverter());

            // None of the bindings above take effect until the set is applied.
            bindSet.Apply();
        }

        /// <summary>
        /// Runtime wrapper constructor; unlike the three-argument constructor, it leaves
        /// BindingContext unset.
        /// </summary>
        protected PostShareOptionViewCell(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Maps a Channel to an alpha: 1 if the user can publish to it, otherwise 0.5.
        /// </summary>
        class DisabledAlphaValueConverter : MvxValueConverter<Channel, float>
        {
            ChannelUserCanPublishValueConverter _canPublishConverter = null;

            public DisabledAlphaValueConverter(){
                _canPublishConverter = new ChannelUserCanPublishValueConverter();
            }

            protected override float Convert(Channel value, Type targetType, object parameter, CultureInfo culture)
            {
                // Unboxes the inner converter's object result; a null or non-bool result throws
                // here.
                bool userCanPublish = (bool)_canPublishConverter.Convert(value, targetType, parameter, culture);

                return userCanPublish ? 1f : 0.5f;
            }
        }
    }
}
