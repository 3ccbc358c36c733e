/*
 * Runs the app's start, resume and stop sequences on background threads and tracks which of them
 * last completed in State. Starting fetches remote config, retrying behind an alert until it
 * succeeds. It then resolves controllers so they register themselves, restores persisted data,
 * authenticates or opens access, sets up push notifications and requests the main UI. Finally it
 * subscribes to sign-in and sign-out messages and starts scheduled refresh and analytics
 * processing. Stopping undoes the subscriptions and halts refresh and analytics. Sign-out runs
 * stop, wipes services, models and persisted stores, then starts again without preloading.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using MvvmCross;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Framework;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Services;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Utilities;
using static PrivoDex.Core.Messaging.Messages.RequestMainUIPresentationMessage;

namespace PrivoDex.Core.Controllers
{
	public class AppController : IAppController
	{
		private readonly ILogger _logger;
		private readonly ITrackEventManager _trackEventManager;
		private readonly IDialogProvider _dialogProvider;

		/// <summary>
		/// Only OnStartAsync sets Started, and only after every startup step has succeeded;
		/// OnResumeAsync relies on that to ignore resumes that arrive too early.
		/// </summary>
		public AppControllerStates State { get; private set; }

		public event EventHandler OnStarted;
		public event EventHandler OnStopped;
		public event EventHandler OnResumed;

		private CancellationTokenSource _refreshCancellation;
		/// <summary>
		/// The source is created on first read and then shared by every feed refresh started by
		/// ChannelFeedRefresh.
		/// </summary>
		private CancellationToken RefreshCancellationToken => (_refreshCancellation ?? (_refreshCancellation = new CancellationTokenSource())).Token;

		public AppController(ILogManager logManager, ITrackEventManager trackEventManager)
		{
			_logger = logManager.GetLog(AppFileInfo.SourceCodeFileName());
			_trackEventManager = trackEventManager;
		}

		public void OnResume()
		{
			OnResume(false);
		}

		public void OnResume(bool skipFeedRefreshOnResume)
		{
			// The background task is not awaited, so callers return at once and any exception
			// rethrown inside stays with that task.
			var task = InvocationHelper.InvokeOnBackgroundThreadAsync(() => OnResumeAsync(skipFeedRefreshOnResume));
		}

		public void ForceRefresh()
		{
			Mvx.IoCProvider.Resolve<IScheduledRefreshController>().ForceRefresh();
		}

		public void OnStart(JObject extras)
		{
			OnStart(extras, false);
		}

		public void OnStop()
		{
			// Fire-and-forget like OnResume; callers do not wait for the stop to finish.
			var task = InvocationHelper.InvokeOnBackgroundThreadAsync(OnStopAsync);
		}

		public void OnStart(JObject extras, bool skipPreloadFromPersistentStore)
		{
			var task = InvocationHelper.InvokeOnBackgroundThreadAsync(() => OnStartAsync(extras, skipPreloadFromPersistentStore, false));
		}

		#region Helpers

		private Task OnResumeAsync(bool skipFeedRefreshOnResume)
		{
			try
			{
				_logger.Debug("OnResume");

				// Resume is accepted only from Started or Resumed, so a resume before startup
				// completes, or after a stop, does nothing.
				if (!State.Equals(AppControllerStates.Started) && !State.Equals(AppControllerStates.Resumed))
					return Task.CompletedTask;

				State = AppControllerStates.Resumed;
				_logger.Debug("Resumed");

				OnResumed?.Invoke(this, EventArgs.Empty);

				if (!skipFeedRefreshOnResume)
				{
					ForceRefresh();
				}

				return Task.CompletedTask;
			}
			catch (Exception ex)
			{
				_trackEventManager.TrackHandledExceptionEvent(ex);
				_logger.Debug($"Application resume failed due to: {ex.Message}");
				throw ex;
			}
		}

		private async Task OnStartAsync(JObject extras, bool skipPreloadFromPersistentStore, bool isTriggeredBySignOut)
		{
			try
			{
				_logger.Debug("OnStart '{0}'", extras?.ToString());
				_trackEventManager.TrackDebugEvent($"App started");

				// When the fetch fails, the alert is awaited and the whole start sequence is
				// re-run without awaiting it; this call then returns, so nothing below runs until
				// a fetch succeeds.
				var remoteConfigFetchSuccess = await AppConfigManager.Current.FetchRemoteConfig();
				if (!remoteConfigFetchSuccess)
				{
					var dialogProvider = Mvx.IoCProvider.Resolve<IPlatformServices>().DialogProvider;
					await dialogProvider.DisplayAlert(LocalizationResources.ErrorGettingRemoteConfigDialogTitle, LocalizationResources.ErrorGettingRemoteConfigDialogMessage, LocalizationResources.DialogButtonRetry);
					_ = OnStartAsync(extras, skipPreloadFromPersistentStore, isTriggeredBySignOut);
					return;
				}

				//Make sure general controllers cause their various registrations to occur
				Mvx.IoCProvider.Resolve<ConnectivityAwareActionController>();
				Mvx.IoCProvider.Resolve<IUserController>();
				Mvx.IoCProvider.Resolve<StockImagesController>();
				Mvx.IoCProvider.Resolve<IAssetDownloadController>();
				// Resolving these is enough to construct them; the channel feed controller also
				// takes its search limit from the static config here.
				Mvx.IoCProvider.Resolve<IChannelFeedController>().SearchResultsLimit = AppConfigManager.Current.StaticConfig.SearchResultsLimit;
				Mvx.IoCProvider.Resolve<MediaPickerController>();
				Mvx.IoCProvider.Resolve<NotificationActionController>();
				Mvx.IoCProvider.Resolve<NotificationsManagerController>();
				Mvx.IoCProvider.Resolve<MediaAttachmentController>();
				Mvx.IoCProvider.Resolve<AdminChannelFeedController>();

				//If initiated by user, don't show restored data to avoid conflict while dialog is up
				if (!skipPreloadFromPersistentStore)
				{
					var hasRestoredData = await PreloadFromPersistentStore();
				}

				// Both steps are awaited, so they complete before the main UI is requested.
				await TryOpenAccessOrAuthenticate();
				await TrySetupPushNotifications();

				// isTriggeredBySignOut is passed on so the presentation request can tell a restart
				// after sign-out from a normal start.
				await Mvx.IoCProvider.Resolve<IMessageBroker>()
					.SendRequest<RequestMainUIPresentationMessage, bool>(
						new RequestMainUIPresentationMessage(isTriggeredBySignOut)
					);

				//Listen for sign-out so we can wipe personal data
				Mvx.IoCProvider.Resolve<IMessageBroker>()
					.Subscribe<SignOutMessage>(SignOutMessageHandler);

				//Listen for initiated sign-in
				Mvx.IoCProvider.Resolve<IMessageBroker>()
					.Subscribe<SignInMessage>(SignInMessageHandler);

				// Both push hooks receive the same launch extras, and OnFeedPreloaded runs after
				// OnAppStart even when preloading was skipped.
				var pushNotificationController = Mvx.IoCProvider.Resolve<PushNotificationController>();
				await pushNotificationController.OnAppStart(extras);
				await pushNotificationController.OnFeedPreloaded(extras);

				StartScheduledRefreshController();

				Mvx.IoCProvider.Resolve<IAnalyticsController>().StartProcessingActivity();

				// Started is set only after refresh and analytics processing have begun.
				State = AppControllerStates.Started;
				_logger.Debug("Started");

				OnStarted?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				_trackEventManager.TrackHandledExceptionEvent(ex);
				_logger.Debug($"Application startup failed due to: {ex.Message}");
				throw ex;
			}
		}

		private Task OnStopAsync()
		{
			try
			{
				_logger.Debug("OnStop");
				// State becomes Stopped first, so resumes that arrive while stopping are ignored.
				State = AppControllerStates.Stopped;

				// These pair with the Subscribe calls in OnStartAsync; sign-out runs this before
				// starting again.
				Mvx.IoCProvider.Resolve<IMessageBroker>().Unsubscribe<SignOutMessage>(SignOutMessageHandler);
				Mvx.IoCProvider.Resolve<IMessageBroker>().Unsubscribe<SignInMessage>(SignInMessageHandler);
				Mvx.IoCProvider.Resolve<IScheduledRefreshController>().StopAndReset();
				Mvx.IoCProvider.Resolve<IAnalyticsController>().StopProcessingActivity();

				_logger.Debug("Stopped");

				OnStopped?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				_trackEventManager.TrackHandledExceptionEvent(ex);
				_logger.Debug($"Application stop failed due to: {ex.Message}");
				throw ex;
			}

			return Task.CompletedTask;
		}

		private async Task<bool> PreloadFromPersistentStore()
		{
			//Restore feed items first - the App instance can start before feed items have been restored
			var feedItems = await Mvx.IoCProvider.Resolve<IChannelFeedController>().RestoreFromPersistentStore();

			IUserController userController = Mvx.IoCProvider.Resolve<IUserController>();
			// The result is true when either the restored feed items or the restored users are
			// non-empty; analytics state is restored regardless.
			var hasPersistedData = feedItems.Any();
			var users = await userController.RestoreFromPersistentStore();
			if (users.Any())
				hasPersistedData = true;

			await Mvx.IoCProvider.Resolve<IAnalyticsController>().RestoreFromPersistentStore();

			return hasPersistedData;
		}

		private async Task TryOpenAccessOrAuthenticate()
		{
			var accountsModel = Mvx.IoCProvider.Resolve<IAccountsModel>();
			var authenticationService = Mvx.IoCProvider.Resolve<IAuthenticationService>();

			// The checks short-circuit, so CheckIsAuthenticated is called only for a selected home
			// account; every other case falls back to InitOpenAccess.
			if (accountsModel.SelectedAccount != null
				&& accountsModel.SelectedAccount.IsHomeAccount
				&& await authenticationService.CheckIsAuthenticated())
			{
				await Authenticate();
			}
			else
			{
				await authenticationService.InitOpenAccess();
			}
		}

		private async Task Authenticate()
		{
			try
			{
				//Sign-in silently in the background and if not authenticated
				//don't do anything
				var preflightToken = new AuthenticationToken();
				// The service fills in the preflight token; any state but AuthenticationSuccessful
				// ends here quietly without touching the other services.
				await Mvx.IoCProvider.Resolve<IAuthenticationService>()
					.GetAuthenticationToken(preflightToken);

				if (preflightToken.State != AuthenticationTokenState.AuthenticationSuccessful)
				{
					return;
				}

				// Device registration, user service, current-user refresh and child modules
				// authenticate in this order, each one awaited.
				await Mvx.IoCProvider.Resolve<IAppDeviceRegistrationService>()
					.Authenticate();

				await Mvx.IoCProvider.Resolve<IUserService>()
					.Authenticate();

				await Mvx.IoCProvider.Resolve<IMessageBroker>()
					.SendRequest<RefreshCurrentUserMessage, bool>(new RefreshCurrentUserMessage(true));

				var coreApp = (CoreApp)Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxApplication>();
				foreach (var module in coreApp.ChildModules)
				{
					await module.Authenticate();
				}
			}
			catch (Exception ex)
			{
				// Failures are tracked and swallowed, so a failed step skips the later ones while
				// callers such as startup carry on.
				_trackEventManager.TrackHandledExceptionEvent(ex);
				_logger.Debug(ex.Message);
			}
		}

		private async Task TrySetupPushNotifications()
		{
			//Enable push notifications (if initial flag is true)
			var appRuntimeFlagsStore = Mvx.IoCProvider.Resolve<IStateDataStore<IAppRuntimeFlagsState>>();
			var flags = await appRuntimeFlagsStore.Restore();

			// Runs only while the stored flag asks for the initial setup; the flag is then cleared
			// and saved whether or not enabling was needed.
			if (!flags.IsInitialPushNotificationsSetupRequired)
				return;

			var pushNotificationService = Mvx.IoCProvider.Resolve<IPushNotificationService>();
			if (!await pushNotificationService.CheckPushNotificationsEnabled())
			{
				await pushNotificationService.EnablePushNotifications();
			}

			flags.IsInitialPushNotificationsSetupRequired = false;
			await appRuntimeFlagsStore.Save(flags);
		}

		private void SignOutMessageHandler(SignOutMessage obj)
		{
			// The busy alert stays up for the whole sign-out and is cancelled in finally even when
			// a step throws.
			InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
			{
				IDialog busyDialog = await Mvx.IoCProvider.Resolve<IPlatformServices>().DialogProvider.CreateBusyAlertOnMainThread(null);

				try
				{
					await busyDialog.Display();

					//Assuming OnStop() will never throw
					await OnStopAsync();

					// Services are signed out, in-memory models reset and persisted stores
					// cleared, so the restart finds no personal data to preload.
					Mvx.IoCProvider.Resolve<IAppDeviceRegistrationService>().SignOut();
					Mvx.IoCProvider.Resolve<IChannelFeedService>().SignOut();
					Mvx.IoCProvider.Resolve<IUserService>().SignOut();

					Mvx.IoCProvider.Resolve<IChannelModel>().Reset();
					Mvx.IoCProvider.Resolve<IChannelFeedModel>().Reset();
					Mvx.IoCProvider.Resolve<ICommentsModel>().Reset();
					Mvx.IoCProvider.Resolve<ICommentMediaAttachmentsModel>().Reset();
					Mvx.IoCProvider.Resolve<IUserModel>().Reset();
					Mvx.IoCProvider.Resolve<ISearchModel>().ResetSearchResults();

					await Mvx.IoCProvider.Resolve<IPersistentStore<Models.ValueObjects.Channel>>().Clear();
					await Mvx.IoCProvider.Resolve<IPersistentStore<Models.ValueObjects.ChannelFeedItem>>().Clear();
					await Mvx.IoCProvider.Resolve<IPersistentStore<Models.ValueObjects.Comment>>().Clear();
					await Mvx.IoCProvider.Resolve<IPersistentStore<Models.ValueObjects.CommentMediaAttachment>>().Clear();
					await Mvx.IoCProvider.Resolve<IPersistentStore<Models.ValueObjects.User>>().Clear();

					// Restarts with preloading skipped and isTriggeredBySignOut set; this also
					// subscribes again the handlers that OnStopAsync removed.
					await OnStartAsync(null, true, true);
				}
				catch (Exception ex)
				{
					// Errors, including those from the restart, are only recorded as debug events.
					_trackEventManager.TrackDebugEvent($"Exception during sign out - will be handled silently. {ex}");
				}
				finally
				{
					await busyDialog.Cancel();
				}
			});
		}

		private void SignInMessageHandler(SignInMessage message)
		{
			InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
			{
				// Authenticate swallows its own errors, so the refresh is forced even when sign-in
				// fails.
				await Authenticate();
				ForceRefresh();
			});
		}

		private void StartScheduledRefreshController()
		{
			var controller = Mvx.IoCProvider.Resolve<IScheduledRefreshController>();
			// The channel feed refreshes every 10 minutes and not on push notifications; each
			// refreshable child module registers with its own interval and push setting.
			controller.RegisterRefreshAction(ChannelFeedRefresh, TimeSpan.FromMinutes(10), false);

			var coreApp = (CoreApp)Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxApplication>();
			foreach (var refreshableModule in coreApp.RefreshableChildModules)
			{
				controller.RegisterRefreshAction(
					refreshableModule.RefreshAction,
					refreshableModule.RefreshInterval,
					refreshableModule.RefreshOnPushNotification
					);
			}

			// Start is called only after every action has been registered.
			controller.Start();
		}

		private Task ChannelFeedRefresh()
		{
			var channelFeedController = Mvx.IoCProvider.Resolve<IChannelFeedController>();
			// The limit is reapplied from config on every scheduled run, just before the refresh.
			channelFeedController.FeedItemsRefreshLimit = AppConfigManager.Current.StaticConfig.FeedItemLimit;

			return channelFeedController.Refresh(RefreshCancellationToken);
		}

		#endregion
	}
}
