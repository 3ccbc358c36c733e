/*
 * Shows the channels tab as a two-column grid, with a toolbar item for channel management and an
 * edit-mode banner. OnViewCreated runs SetupView before SetBindings, and the order matters:
 * SetupView creates the toolbar item that SetBindings binds to the view model's command and
 * visibility flag. The toolbar shows the view model's title as text. When that title is null or
 * empty, it shows an image loaded from the remote config's asset URL instead.
 */
namespace PrivoDex.Droid.Views
{
    using Android.Runtime;
    using AndroidX.Core.Content;
    using PrivoDex.Controls.Droid.Controls;
    using PrivoDex.Controls.Droid.Extensions;
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using PrivoDex.Controls.Droid.Models.ValueObjects;
    using PrivoDex.Core.ApiLib;
    using PrivoDex.Core.ApiLib.Localization;
    using PrivoDex.Core.ApiLib.Utilities;
    using PrivoDex.Core.Models.ValueObjects;
    using PrivoDex.Core.ViewModels;
    using MvvmCross.DroidX.RecyclerView;
    using MvvmCross.Presenters.Attributes;
    using Xamarin.Essentials;

/// <summary>
/// Channels Page view.
/// </summary>
[Register("ChannelsPage")]
    [ViewPagerFragmentPresentation(false, 
                                   null, 
                                   "ViewPager", 
                                   null, 
                                   true, 
                                   typeof(TabNavigationPage), 
                                   false, 
                                   null)]
    public class ChannelsPage : ContentFragment<ChannelsViewModel>
    {
        /// <summary>
        /// Created in SetupView and kept so SetBindings can bind it; it is null until SetupView has
        /// run.
        /// </summary>
        private NavigationToolbarItem _channelManagementToolbarItem;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelsPage"/> class.
        /// </summary>
        public ChannelsPage() : base(Resource.Layout.ChannelsPage)
        {
        }

        /// <inheritdoc/>
        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelsPage"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="transfer">Java handle ownership.</param>
        protected ChannelsPage(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void SetupView()
        {
            // Null and empty titles both take the image branch. A title such as "News" is shown as
            // text, and no icon is set.
            if (string.IsNullOrEmpty(ViewModel.Title))
            {
                SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));
            }
            else
            {
                Title = ViewModel.Title;
            }

            var channelListView = FindViewById<MvxRecyclerView>(Resource.Id.ListView);
            // A span count of 2 lays the channels out two per row; with five channels, the rows
            // hold 2, 2 and 1.
            var channelListViewLayoutManager = new MvxGuardedGridLayoutManager(Context, spanCount: 2);
            channelListView.SetLayoutManager(channelListViewLayoutManager);

            _channelManagementToolbarItem = new NavigationToolbarItem
            {
                IconResource = "morebuttonicon24.png",
            };
            // Added to the toolbar items here; its command and visibility come only from the
            // bindings set up later.
            NavigationToolbarItems.Add(_channelManagementToolbarItem);

            // The banner background is the primary colour with its alpha scaled by 0.8, so an
            // opaque primary colour shows at 80 percent opacity.
            FindViewById<Android.Views.View>(Resource.Id.EditChannelModeBanner).Background =
                new Android.Graphics.Drawables.ColorDrawable(AppColorTheme.AppPrimaryColor.MultiplyAlpha(0.8f).ToPlatformColor());

            var editChannelModeLabel = FindViewById<Android.Widget.TextView>(Resource.Id.EditChannelModeLabel);
            editChannelModeLabel.Text = LocalizationResources.ChannelEditModeLabel;
            editChannelModeLabel.TextSize = AppFontSizes.M;
            editChannelModeLabel.SetTextColor(AppColorTheme.AppPrimaryContrastColor.ToPlatformColor());
            editChannelModeLabel.SetCustomTypeFace(editChannelModeLabel.Typeface.Style);

            // The ImageButton is handled through its ImageView base type, which exposes the tint
            // properties used next.
            var closeChannelModeBannerButton = (Android.Widget.ImageView)FindViewById<Android.Widget.ImageButton>(Resource.Id.CloseButton);
            closeChannelModeBannerButton.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(AppColorTheme.AppPrimaryContrastColor.ToPlatformColor());
            // SrcAtop paints the contrast colour only where the icon has pixels, so the icon keeps
            // its shape while its colour follows the theme.
            closeChannelModeBannerButton.ImageTintMode = Android.Graphics.PorterDuff.Mode.SrcAtop;
        }

        private void SetBindings()
        {
            var bindingSet = MvvmCross.Binding.BindingContext.MvxBindingContextOwnerExtensions.CreateBindingSet<ChannelsPage, ChannelsViewModel>(this);
            bindingSet.Bind(_channelManagementToolbarItem)
                .For(toolbarItem => toolbarItem.Command)
                .To(vm => vm.OpenChannelManagementCommand);
            // The "Visibility" converter turns the IsChannelManagementEnabled flag into the item's
            // visibility, so the item is hidden when management is disabled.
            bindingSet.Bind(_channelManagementToolbarItem)
                .For(toolbarItem => toolbarItem.Visibility)
                .To(vm => vm.IsChannelManagementEnabled)
                .WithConversion("Visibility");
            // None of the bindings above take effect until Apply runs.
            bindingSet.Apply();
        }
    }
}
