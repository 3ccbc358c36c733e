/*
 * Sets up the app's dependency container and its startup flow under MvvmCross. Initialize
 * registers controllers, models, services, stores and commands. Most are lazy singletons built on
 * first resolve, and the rest are plain types that give a new instance per resolve. In
 * loyalty-card mode it also builds a child module, registers it and records it in ChildModules. It
 * then installs CoreAppStart as the start object and calls the AppSpecificInitialize hook.
 * CoreAppStart does not navigate at launch: it wires handlers on the shared message broker, and
 * navigation happens only when a startup-account message or a main-UI presentation request
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Framework;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Framework.PresentationBundles;
using PrivoDex.Core.Framework.PresentationHints;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using IAnalyticsController = PrivoDex.Core.Controllers.IAnalyticsController;
using IAppConfigManager = PrivoDex.Core.ApiLib.Utilities.IAppConfigManager;

namespace PrivoDex.Core.Framework
{
    /// <summary>
    /// Subclasses extend setup through AppSpecificInitialize, which runs after every core
    /// registration and the app-start choice are already in place.
    /// </summary>
    public class CoreApp : MvxApplication
    {
        /// <summary>
        /// Exposed as read-only, but backed by a List that Initialize casts and appends to. It
        /// stays empty unless the app runs in loyalty-card mode.
        /// </summary>
        public readonly IReadOnlyList<IChildModule> ChildModules = new List<IChildModule>();
        
        /// <summary>
        /// Rebuilt as a new list on every access by keeping only child modules that implement
        /// IRefreshableModule. It is empty when there are no child modules.
        /// </summary>
        public IReadOnlyList<IRefreshableModule> RefreshableChildModules =>
            ChildModules.Where(module => module is IRefreshableModule).Cast<IRefreshableModule>().ToList();

        /// <summary>
        /// Order matters: all registrations come first, then the optional loyalty-card module, then
        /// the app-start choice, and the subclass hook runs last.
        /// </summary>
        public override void Initialize()
        {
            // A lazy singleton is constructed on its first resolve, and its constructor
            // dependencies are resolved from the container at that moment. So the order among
            // these lines does not matter, as long as everything is registered before the first
            // resolve.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountsController, AccountsController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppController, AppController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISignInController, AwsSignInController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelFeedController, ChannelFeedController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INetworkStatusController, NetworkStatusController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppDeviceRegistrationController, AppDeviceRegistrationController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelFeedRefreshController, ChannelFeedRefreshController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IScheduledRefreshController, ScheduledRefreshController>();
            // Registered under its concrete class, not an interface, so consumers must ask for
            // ConnectivityAwareActionController itself. The same holds for the other
            // class-to-itself registrations below.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ConnectivityAwareActionController, ConnectivityAwareActionController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserController, UserController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<StockImagesController, StockImagesController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAssetDownloadController, AssetDownloadController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelFeedItemDownloadController, ChannelFeedItemDownloadController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelFeedSearchController, ChannelFeedSearchController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<MediaPickerController, MediaPickerController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAnalyticsController, AnalyticsController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<PushNotificationController, PushNotificationController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<NotificationActionController, NotificationActionController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDeepLinkController, DeepLinkController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<NotificationsManagerController, NotificationsManagerController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<MediaAttachmentController, MediaAttachmentController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<AdminChannelFeedController, AdminChannelFeedController>();

            // Each model is one shared instance, so state held in a model is seen by every view
            // model that resolves it.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelFeedModel, ChannelFeedModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelModel, ChannelModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICommentsModel, CommentsModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IStockImagesModel, StockImagesModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICommentMediaAttachmentsModel, CommentMediaAttachmentsModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserModel, UserModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDownloadedAssetsModel, DownloadedAssetsModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchModel, SearchModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthWizardModel, AuthWizardModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAdminChannelModel, AdminChannelModel>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAnalyticsReportModel, AnalyticsReportModel>();

            // Registered as a type, so each resolve yields a fresh MoreMenuModel and no state is
            // shared between consumers.
            Mvx.IoCProvider.RegisterType<IMoreMenuModel, MoreMenuModel>();

            // Each consumer of a post model gets its own instance, unlike the singleton models
            // above.
            Mvx.IoCProvider.RegisterType<ISimplePostModel, SimplePostModel>();
            Mvx.IoCProvider.RegisterType<IAdvancedPostModel, AdvancedPostModel>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountsModel, AccountsModel>();

            // Registered under the closed generic interface, so a resolve must use exactly
            // IContentLibraryWebServiceConfiguration as the type argument.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICoreWebServiceConfigurationFactory<IContentLibraryWebServiceConfiguration>, ContentLibraryWebServiceConfigurationFactory>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppDeviceRegistrationService, AppDeviceRegistrationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthenticationService, AuthenticationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelFeedService, ChannelFeedService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserService, UserService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IStockImagesService, StockImagesService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAnalyticsLoggingService, AnalyticsLoggingService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IChannelNotificationsService, ChannelNotificationsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMediaAttachmentService, MediaAttachmentService>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICoreWebServiceFactory, CoreWebServiceFactory>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAdminChannelFeedService, AdminChannelFeedService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppRemoteConfigService, AppRemoteConfigService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUniAppService, UniAppService>();
            
            // One broker instance is shared by everything that resolves IMessageBroker, including
            // CoreAppStart, which subscribes to it for startup navigation.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMessageBroker, MessageBroker>();
            
            // The container does not construct the config manager; it hands out the instance
            // returned by AppConfigManager.Current.
            Mvx.IoCProvider.RegisterSingleton<IAppConfigManager>(()=>AppConfigManager.Current);

            // Queue processors are per resolve, so each consumer gets its own processor for
            // downloads or media attachments.
            Mvx.IoCProvider.RegisterType<IQueueProcessor<DownloadAsset>, QueueProcessor<DownloadAsset>>();
            Mvx.IoCProvider.RegisterType<IQueueProcessor<IMediaAttachment>, QueueProcessor<IMediaAttachment>>();
            // These Realm-backed stores are registered as types, so each consumer gets its own
            // store object rather than a shared one.
            Mvx.IoCProvider.RegisterType<IPersistentStore<Channel>, ChannelRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<ChannelFeedItem>, ChannelFeedItemRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<Comment>, CommentRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<CommentMediaAttachment>, CommentMediaAttachmentRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<DownloadAsset>, DownloadAssetRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<DownloadManifest>, DownloadManifestRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<ContentJsonObject>, ContentJsonObjectRealmStore>();
            Mvx.IoCProvider.RegisterType<IPersistentStore<User>, UserRealmStore>();
            // Plain string items use PersistentQueue, while analytics events go through a
            // JSON-backed generic queue.
            Mvx.IoCProvider.RegisterType<IPersistentQueue<string>, PersistentQueue>();
            Mvx.IoCProvider.RegisterType<IPersistentQueue<AnalyticsActivityEvent>, JsonPersistentQueue<AnalyticsActivityEvent>>();
            Mvx.IoCProvider.RegisterType<IContentJsonObjectDataStore, ContentJsonObjectDataStore>();
            
            Mvx.IoCProvider.RegisterType<IInvocationManager, InvocationManager>();
            
            Mvx.IoCProvider.RegisterType<IPermissionsManager, PermissionsManager>();
            // State stores are also per resolve, one new store object for each consumer.
            Mvx.IoCProvider.RegisterType<IStateDataStore<IAppRemoteConfigState>, AppRemoteConfigStateRealmStore>();
            Mvx.IoCProvider.RegisterType<IStateDataStore<IAnalyticsReportState>, AnalyticsReportStateRealmStore>();
            Mvx.IoCProvider.RegisterType<IStateDataStore<IAppRuntimeFlagsState>, AppRuntimeFlagsStateRealmStore>();

            // Unlike the persistent stores above, these account-related stores are singletons, so
            // one instance of each is shared.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAppContentScopeConstraint, UniAppContentScopeConstraint>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPersistentStore<IAccountAppDevice>, AccountAppDeviceRealmStore>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPersistentStore<IAccountRemoteConfig>, AccountRemoteConfigRealmStore>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountRemoteConfigDataStore, AccountRemoteConfigDataStore>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPersistentStore<IAccount>, AccountRealmStore>();

            // Commands and command factories are registered under their concrete classes and built
            // fresh on each resolve.
            Mvx.IoCProvider.RegisterType<OpenDetailPageCommand, OpenDetailPageCommand>();
            Mvx.IoCProvider.RegisterType<MediaTappedCommandFactory, MediaTappedCommandFactory>();
            Mvx.IoCProvider.RegisterType<DocummentTappedCommandFactory, DocummentTappedCommandFactory>();
            Mvx.IoCProvider.RegisterType<OpenUserFeedPageCommandFactory, OpenUserFeedPageCommandFactory>();
            
            // The loyalty-card module (its services, refresh and tabs) belongs only to loyalty-card apps.
            if (AppConfigManager.Current.StaticConfig.AppMode == PrivoDex.Core.ApiLib.Models.ValueObjects.AppFeatureModes.LoyaltyCard)
            {
                // The module is created directly rather than through the container.
                var loyaltyCardModule = new PrivoDex.LoyaltyCard.Shared.LoyaltyCardModule();
                // Initialize runs before the instance is registered or added to ChildModules, so
                // anything that later resolves or enumerates it finds it already initialized.
                loyaltyCardModule.Initialize();
                // Registering the instance makes this same object the one handed out when
                // LoyaltyCardModule is resolved.
                Mvx.IoCProvider.RegisterSingleton(loyaltyCardModule);
                ((List<IChildModule>)ChildModules).Add(loyaltyCardModule);
            }

            // CoreAppStart's constructor dependencies, including the message broker registered
            // above, come from the container when the start object is created.
            RegisterCustomAppStart<CoreAppStart>();
            // Runs last, so overrides see the loyalty-card module and the app start already set.
            AppSpecificInitialize();
        }
        
        /// <summary>
        /// Empty by default; subclasses add app-specific registrations here.
        /// </summary>
        protected virtual void AppSpecificInitialize() {}
    }

    /// <summary>
    /// Launch shows nothing on its own: screens appear in response to broker messages handled
    /// below.
    /// </summary>
    public class CoreAppStart : MvxAppStart
    {
        /// <summary>
        /// The logger is obtained once here and reused by both handlers.
        /// </summary>
        public CoreAppStart(IMvxApplication application, IMvxNavigationService navigationService, IMessageBroker messageBroker, ILogManager logManager)
            : base(application, navigationService)
        {
            MessageBroker = messageBroker;

            Logger = logManager.GetLog();
        }

        protected  ILogger Logger { get; }

        protected  IMessageBroker MessageBroker { get; }

        /// <summary>
        /// The hint is ignored and no view model is opened here. The task completes at once, after
        /// only wiring the two message handlers.
        /// </summary>
        protected override Task NavigateToFirstViewModel(object hint = null)
        {
            MessageBroker.Subscribe<StartupAccountMessage>(StartupAccountMessage_Handler);
            // As a responder, this handler's bool result becomes the answer to each
            // RequestMainUIPresentationMessage.
            MessageBroker.RegisterResponder<RequestMainUIPresentationMessage, bool>(RequestMainUIPresentationMessage_Handler);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Answers true without navigating when the request says to ignore it. Otherwise it opens
        /// TabNavigationViewModel and answers with the navigation result.
        /// </summary>
        protected virtual async Task<bool> RequestMainUIPresentationMessage_Handler(RequestMainUIPresentationMessage message)
        {
            if (message.IgnoreRequest)
            {
                return true;
            }

            Logger.Debug("Navigated to main page. UI is ready!");

            // Navigate to start screen here
            var result = await NavigationService.Navigate<TabNavigationViewModel>();

            // On iOS the answer comes back one extra second after navigation completes, so the
            // requester waits at least that long.
            if (DeviceInfo.Platform.Equals(DevicePlatform.iOS))
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            return result;
        }

        /// <summary>
        /// Only the no-account case navigates; a message carrying an account returns immediately
        /// and leaves navigation to the presentation request.
        /// </summary>
        private void StartupAccountMessage_Handler(StartupAccountMessage message)
        {
            if (message.Account != null)
            {
                return;
            }

            // handle no account case
            Logger.Debug("Navigated to intermediate page. UI is ready!");
            // The handler returns void, so it starts the navigation to the welcome screen without
            // waiting for it to finish.
            NavigationService.Navigate<UniAppWelcomeViewModel>();
        }
    }
}
