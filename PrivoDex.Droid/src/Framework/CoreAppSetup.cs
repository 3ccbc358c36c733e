/*
 * Configures the MvvmCross Android setup: it picks the assemblies that hold view models and views,
 * registers platform services in the IoC container early, creates the view presenter, and
 * registers named value converters and custom target bindings. Loyalty-card assemblies are added
 * only when the static config's app mode is LoyaltyCard. Most converters are registered straight
 * away, but two tint converters need colours from remote configuration. If that configuration has
 * not been fetched yet, a handler is subscribed that removes itself and registers them on the
 * first fetch; otherwise they are registered immediately.
 */
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core;
using PrivoDex.Core.ApiLib.Converters;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Converters;
using PrivoDex.Core.Services;
using PrivoDex.Core.Shared;
using PrivoDex.Core.Utilities;
using PrivoDex.Droid.Controllers;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Logging;
using PrivoDex.Droid.Services;
using PrivoDex.Droid.Utilities;
using PrivoDex.Droid.Utilities.Platform;
using PrivoDex.LoyaltyCard.Android;
using PrivoDex.LoyaltyCard.Shared;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Framework
{
    public class CoreAppSetup<TApplication> : MvxAndroidSetup<TApplication> where TApplication : class, IMvxApplication, new()
    {
        public override IEnumerable<Assembly> GetViewModelAssemblies()
        {
            // Copies the base assemblies into a new list and appends the core assembly, so the
            // defaults found by the base setup stay included.
            var assemblies = new List<Assembly>(base.GetViewModelAssemblies()) { typeof(CoreModule).Assembly };

            // Reads the static config, so AppConfigManager.Current must already be set up before
            // MvvmCross asks for assemblies.
            if (AppConfigManager.Current.StaticConfig.AppMode == AppFeatureModes.LoyaltyCard)
            {
                assemblies.Add(typeof(LoyaltyCardModule).Assembly);
            }

            return assemblies;
        }

        public override IEnumerable<Assembly> GetViewAssemblies()
        {
            // Mirrors GetViewModelAssemblies: the base view assemblies plus the core library, with
            // the loyalty-card library under the same mode check.
            var assemblies = new List<Assembly>(base.GetViewAssemblies()) { typeof(CoreLib).Assembly };

            if (AppConfigManager.Current.StaticConfig.AppMode == AppFeatureModes.LoyaltyCard)
            {
                assemblies.Add(typeof(LoyaltyCardLib).Assembly);
            }
            
            return assemblies;
        }

        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            // Lazy registrations build their type only on first resolve, while RegisterSingleton
            // calls hand over the existing Current instances, so every resolve gets that shared
            // object.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDocumentPreviewController, DocumentPreviewController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAwsCognitoIdentityService, AwsCognitoIdentityService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAwsS3Client, AwsS3Client>();
            Mvx.IoCProvider.RegisterSingleton<IPushNotificationService>(AirshipPushNotificationService.Current);
            Mvx.IoCProvider.RegisterSingleton<IPlatformServices>(PlatformServices.Current);
            Mvx.IoCProvider.RegisterSingleton<ITrackEventManager>(TrackEventManager.Current);
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IHttpClientFactory, HttpClientFactory>();
            Mvx.IoCProvider.RegisterSingleton<ILogManager>(NLogManager.Current);
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // The presenter is given the Android view assemblies the setup has collected.
            return new AppMvxViewPresenter(this.AndroidViewAssemblies);
        }
        protected override void FillValueConverters(MvvmCross.Converters.IMvxValueConverterRegistry registry)
        {
            // Base converters are filled first, so any entry below that has the same name replaces
            // the base one through AddOrOverwrite.
            base.FillValueConverters(registry);
            registry.AddOrOverwrite("DefaultChannelFeedItemChannelIcon", new DefaultValueConverter<String>("res:defaultchannelicon104.png"));
            registry.AddOrOverwrite("DefaultChannelFeedItemThumbnail", new DefaultValueConverter<String>("res:feeditemplaceholder104.png"));
            registry.AddOrOverwrite("DefaultAuthorAvatar", new DefaultValueConverter<String>("res:defaultuserprofile.png"));
            // Each toggle converter gets an ordered pair of values; InvertVisibility passes the
            // same pair as Visibility swapped, which is how the inverted result is obtained.
            registry.AddOrOverwrite("Visibility", new ToggleValueConverter<ViewStates>(ViewStates.Visible, ViewStates.Gone));
            registry.AddOrOverwrite("InvertVisibility", new ToggleValueConverter<ViewStates>(ViewStates.Gone, ViewStates.Visible));
            registry.AddOrOverwrite("ToggleLikeIcon", new ToggleValueConverter<Int32>(Resource.Drawable.likeiconon15, Resource.Drawable.likeiconoff15));
            registry.AddOrOverwrite("ToggleLikeButtonIcon", new ToggleValueConverter<Int32>(Resource.Drawable.likeiconon24, Resource.Drawable.likeiconoff24));
            registry.AddOrOverwrite("ToggleDownloadButtonIcon", new ToggleValueConverter<Int32>(Resource.Drawable.offlinecontenton24, Resource.Drawable.offlinecontentoff24));
            registry.AddOrOverwrite("ToggleBookmarkButtonIcon", new ToggleValueConverter<Int32>(Resource.Drawable.bookmarkiconon24, Resource.Drawable.bookmarkiconoff24));
            registry.AddOrOverwrite("ToggleReportContentButtonTitle", new ToggleValueConverter<String>(LocalizationResources.ReportedFeedItemButtonTitle, LocalizationResources.ReportFeedItemButtonTitle));
            // Both offsets are converted from dp to pixels once, at setup time, and the int cast
            // truncates; for example, 20 dp at a density of 2.5 gives 50 px and 40 dp gives 100
            // px.
            registry.AddOrOverwrite("TooglePostShareOptionIndentation", new IndentationIntValueConverter((int)ApplicationContext.ConvertDpToPx(20f), (int)ApplicationContext.ConvertDpToPx(40f)));
            registry.AddOrOverwrite("ToggleFollowButtonTitle", new ToggleValueConverter<String>(LocalizationResources.FollowingPageTitle, LocalizationResources.FollowButtonTitle));
            registry.AddOrOverwrite("ToggleMuteAllNotificationsIcon", new ToggleValueConverter<Int32>(Resource.Drawable.notificationsofficon30, Resource.Drawable.notificationsonicon30));
            registry.AddOrOverwrite("ToggleChannelNotificationsListAlpha", new ToggleValueConverter<float>(0.5f, 1f));
            // Unlike the indentation converter above, 40 and 0 are passed as raw ints with no dp
            // conversion.
            registry.AddOrOverwrite("ToggleCommentReplyOffset", new ToggleValueConverter<int>(40, 0));

            // GetDimension returns a pixel value as a float, and the cast truncates it, so a
            // dimension of 35.7 px becomes 35.
            var commentAuthorAvatarSize = (int)ApplicationContext.Resources.GetDimension(Resource.Dimension.CommentAuthorAvatarSize);
            var commentReplyAuthorAvatarSize = (int)ApplicationContext.Resources.GetDimension(Resource.Dimension.CommentReplyAuthorAvatarSize);
            // Both sizes are square, using the same value for width and height; the reply avatar
            // size comes first in the pair and the normal comment avatar size second.
            registry.AddOrOverwrite("ToggleCommentAvatarSize", new ToggleValueConverter<Size>(new Size(commentReplyAuthorAvatarSize, commentReplyAuthorAvatarSize), new Size(commentAuthorAvatarSize, commentAuthorAvatarSize)));
            registry.AddOrOverwrite("MediaAttachmentProgressContainerVisibility", new MediaAttachmentProgressContainerVisibilityValueConverter<ViewStates>(ViewStates.Visible, ViewStates.Gone));
            registry.AddOrOverwrite("MediaAttachmentProgressBarVisibility", new MediaAttachmentProgressBarVisibilityValueConverter<ViewStates>(ViewStates.Visible, ViewStates.Gone));
            registry.AddOrOverwrite("MediaAttachmentSpinnerVisibility", new MediaAttachmentSpinnerVisibilityValueConverter<ViewStates>(ViewStates.Visible, ViewStates.Gone));
            // A resource id of 0 serves as the second value of this pair.
            registry.AddOrOverwrite("ToggleChannelParticipant", new ToggleValueConverter<int>(Resource.Drawable.checkcircleblack24, 0));
            registry.AddOrOverwrite("ToggleAlpha", new ToggleValueConverter<float>(1f, 0f));

            // The remote colour converters can't be built until remote config exists, so
            // registration is either deferred to the fetch event or done now.
            if (!AppConfigManager.Current.IsRemoteConfigFetched)
            {
                // Only one subscription is made per call; the handler unsubscribes itself, so the
                // tint converters are registered once per fetch wait.
                AppConfigManager.Current.RemoteConfigFetched += AppConfigManager_RemoteConfigFetched;
            }
            else
            {
                OnRemoteConfig_FillValueConverters();
            }
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            // The Left and Start names map to the same binding classes, so layouts can bind with
            // either name and get the same behaviour.
            registry.RegisterCustomBindingFactory<Android.Widget.Button>("DrawableLeft", button => new ButtonCompoundDrawableLeftTargetBinding(button));
            registry.RegisterCustomBindingFactory<Android.Widget.Button>("DrawableStart", button => new ButtonCompoundDrawableLeftTargetBinding(button));
            registry.RegisterCustomBindingFactory<Android.Views.View>("PaddingLeft", view => new ViewPaddingLeftTargetBinding(view));
            registry.RegisterCustomBindingFactory<Android.Views.View>("PaddingStart", view => new ViewPaddingLeftTargetBinding(view));
            registry.RegisterCustomBindingFactory<Android.Widget.Button>("DrawableTint", button => new ButtonCompoundDrawableTintTargetBinding(button));
            registry.RegisterCustomBindingFactory<View>("AlphaAnimated", view => new ViewAlphaAnimatedTargetBinding(view));
            registry.RegisterCustomBindingFactory<GradientDrawable>("ColorAnimated", drawable => new GradientDrawableColorAnimatedTargetBinding(drawable));
            registry.RegisterCustomBindingFactory<View>("Size", view => new ViewSizeTargetBinding(view));
            registry.RegisterCustomBindingFactory<Android.Widget.ProgressBar>("ProgressAnimated", progressBar => new ProgressBarProgressAnimatedTargetBinding(progressBar));
            registry.RegisterCustomBindingFactory<DropDownListButton>("SelectedItem", button => new DropDownListButtonSelectedItemTargetBinding(button));
            // Registered against View rather than a search view type, so the binding is offered on
            // any view under the name Query.
            registry.RegisterCustomBindingFactory<View>("Query", search => new MvxAppCompatSearchViewQueryTextTargetBinding(search));
            registry.RegisterCustomBindingFactory<Android.Widget.ImageView>("QrCode", imageView => new ImageViewQrCodeTargetBinding(imageView));
        }

        /// <summary>
        /// Unsubscribes before registering, so a later RemoteConfigFetched event does not register
        /// the converters again through this handler.
        /// </summary>
        private void AppConfigManager_RemoteConfigFetched(object sender, EventArgs e)
        {
            AppConfigManager.Current.RemoteConfigFetched -= AppConfigManager_RemoteConfigFetched;
            OnRemoteConfig_FillValueConverters();
        }

        void OnRemoteConfig_FillValueConverters()
        {
            // Requires RemoteConfig and its Colors to be populated; this method only runs after a
            // fetch has been reported or IsRemoteConfigFetched is true.
            var appColorTheme = AppConfigManager.Current.RemoteConfig.Colors;
            // Resolves the registry from the IoC container, because when this runs from the event
            // handler, the registry parameter of FillValueConverters is no longer at hand.
            var valueConverterRegistry = Mvx.IoCProvider.Resolve<MvvmCross.Converters.IMvxValueConverterRegistry>();
            valueConverterRegistry.AddOrOverwrite("ToggleLikeButtonIconTint", new ToggleValueConverter<Android.Graphics.Color>(appColorTheme.AppWarnColor.ToPlatformColor(), appColorTheme.DefaultTextColor.ToPlatformColor()));
            // Both values of this pair are the same secondary colour, so the footer icon tint does
            // not change whichever value the converter selects.
            valueConverterRegistry.AddOrOverwrite("ToggleSocialFooterBarButtonIconTint", new ToggleValueConverter<Android.Graphics.Color>(appColorTheme.AppSecondaryColor.ToPlatformColor(), appColorTheme.AppSecondaryColor.ToPlatformColor()));
        }
    }
}
