/*
 * Builds the notification settings tab: a hint above a channel list, an empty-list message, and a
 * mute-all row with a checkbox. SetupView runs from OnViewCreated. It sets the page title,
 * localized texts, sizes and typefaces, and registers the Channel cell layout with the list.
 * Colours come from the remote config's colour set through the Colors property, not from
 * AppColorTheme.
 */
namespace PrivoDex.Droid.Views
{
    using Android.Content.Res;
    using Android.Graphics;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using PrivoDex.Controls.Droid.Controls;
    using PrivoDex.Controls.Droid.Extensions;
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using PrivoDex.Core.ApiLib;
    using PrivoDex.Core.ApiLib.Localization;
    using PrivoDex.Core.ApiLib.Models.ValueObjects;
    using PrivoDex.Core.Models.ValueObjects;
    using PrivoDex.Core.ViewModels;
    using MvvmCross.Presenters.Attributes;
    using Xamarin.Essentials;

/// <summary>
/// Notifications Manager Page view.
/// </summary>
[Register("NotificationsManagerPage")]
    [ViewPagerFragmentPresentation(false, 
                                    null, 
                                    "ViewPager", 
                                    null, 
                                    true, 
                                    typeof(TabNavigationPage), 
                                    false, 
                                    null)]
    public class NotificationsManagerPage : ContentFragment<NotificationsManagerViewModel>
    {
        /// <summary>
        /// Expression-bodied, so every use reads RemoteConfig.Colors afresh; each colour lookup
        /// below goes through the remote config at that moment.
        /// </summary>
        private IAppColorTheme Colors 
            => AppConfigManager.RemoteConfig.Colors;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationsManagerPage"/> class.
        /// </summary>
        public NotificationsManagerPage() : base(Resource.Layout.NotificationsManagerPage) { }

        /// <inheritdoc/>
        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationsManagerPage"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="transfer">Java handle ownership.</param>
        protected NotificationsManagerPage(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void SetupView()
        {
            Title = LocalizationResources.NotificationsManagerPageTitle;

            var channelNotificationsListHint = FindViewById<TextView>(Resource.Id.ChannelNotificationsListHint);
            channelNotificationsListHint.Text = LocalizationResources.ChannelNotificationsListHint;
            channelNotificationsListHint.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            channelNotificationsListHint.TextSize = AppFontSizes.S;
            // The hint and the empty message share the gray colour and normal face but differ in
            // size: S for the hint and XL for the message.
            channelNotificationsListHint.SetCustomTypeFace(TypefaceStyle.Normal);

            var emptyChannelListMessage = FindViewById<TextView>(Resource.Id.EmptyChannelListMessage);
            emptyChannelListMessage.Text = LocalizationResources.ChannelNotificationsListEmptyMessage;
            emptyChannelListMessage.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            emptyChannelListMessage.TextSize = AppFontSizes.XL;
            emptyChannelListMessage.SetCustomTypeFace(TypefaceStyle.Normal);
            // The empty-list message starts hidden, and nothing in this method shows it again.
            emptyChannelListMessage.Visibility = ViewStates.Gone;

            var channelNotificationsListView = FindViewById<Controls.ListView>(Resource.Id.ChannelList);
            // Items of type Channel are drawn with the ChannelNotificationsViewCell layout; the
            // list's items themselves are not set in this method.
            channelNotificationsListView.RegisterViewCellTemplate(Resource.Layout.ChannelNotificationsViewCell, typeof(Channel));

            var muteAllNotificationsLabel = FindViewById<TextView>(Resource.Id.MuteAllNotificationsLabel);
            muteAllNotificationsLabel.Text = LocalizationResources.MuteNotificationsToggle;
            muteAllNotificationsLabel.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            muteAllNotificationsLabel.TextSize = AppFontSizes.M;
            // Unlike the gray captions above, the mute-all label uses the default text colour at
            // size M.
            muteAllNotificationsLabel.SetCustomTypeFace(TypefaceStyle.Normal);

            var muteAllNotificationsCheckbox = FindViewById<CheckBox>(Resource.Id.MuteAllNotificationsCheckbox);
            // Only the checkbox's tint is set here, using the secondary colour; its checked state
            // is not set in this method.
            muteAllNotificationsCheckbox.ButtonTintList = ColorStateList.ValueOf(Colors.AppSecondaryColor.ToPlatformColor());
        }
    }
}
