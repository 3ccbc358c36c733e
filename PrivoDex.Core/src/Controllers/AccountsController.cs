/*
 * Keeps the account list in the accounts model in step with the local store and the remote
 * service, and switches the running app from one account to another. At startup it loads stored
 * accounts, refreshes them from the service, then picks a startup account: first from a referral
 * id, then from a notification's content library id, otherwise the stored home account. It always
 * ends by publishing a StartupAccountMessage. Broker messages for refresh, select, organisation
 * select, notification switch and set-home all lead to the same private helpers. A switch sets the
 * selected account, shows a splash screen, then stops and restarts the app controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.ViewModels;
using MvvmCross.Navigation;
using Newtonsoft.Json.Linq;

namespace PrivoDex.Core.Controllers
{
    public class AccountsController : AbstractAppControllerMonitor, IAccountsController
    {
        private readonly IMessageBroker _messageBroker;
        private readonly ITrackEventManager _trackEventManager;
        private readonly IInvocationManager _invocationManager;
        private readonly IUniAppService _uniAppService;
        private readonly IAccountsModel _accountsModel;
        private readonly IPersistentStore<IAccount> _accountsPersistentStore;
        private readonly ILogger _logger;
        private readonly IAppConfigManager _appConfigManager;
        private readonly IMvxNavigationService _navigationService;
        private readonly IAppController _appController;
        private readonly IAppInstallReferringParamsService _appInstallReferringParamsService;
        private readonly IAppDeviceRegistrationController _appDeviceRegistrationController;

        public AccountsController(
            IMessageBroker messageBroker,
            ITrackEventManager trackEventManager,
            IInvocationManager invocationManager,
            IUniAppService uniAppService,
            IAccountsModel accountsModel,
            IPersistentStore<IAccount> accountsPersistentStore,
            ILogManager logManager,
            IAppConfigManager appConfigManager,
            IMvxNavigationService navigationService,
            IAppController appController,
            IAppInstallReferringParamsService appInstallReferringParamsService,
            IAppDeviceRegistrationController appDeviceRegistrationController) : base(appController)
        {
            _appInstallReferringParamsService = appInstallReferringParamsService;
            _appDeviceRegistrationController = appDeviceRegistrationController;
            _navigationService = navigationService;
            _uniAppService = uniAppService;
            _accountsModel = accountsModel;
            _trackEventManager = trackEventManager;
            _invocationManager = invocationManager;
            _messageBroker = messageBroker;
            _accountsPersistentStore = accountsPersistentStore;
            _logger = logManager.GetLog();
            _appConfigManager = appConfigManager;
            _appController = appController;

            // Responders return a result to whoever sent the request. The two subscriptions return
            // nothing and move their work onto a background thread.
            _messageBroker.RegisterResponder<RefreshAccountsMessage, bool>(RefreshAccountsMessage_Handler);
            _messageBroker.RegisterResponder<SelectAccountMessage, bool>(SelectAccountMessage_Handler);
            _messageBroker.RegisterResponder<SelectOrganisationAccountMessage, bool>(SelectOrganisationAccountMessage_Handler);
            _messageBroker.Subscribe<SwitchAccountOnNotificationMessage>(SwitchAccountOnNotificationMessage_Handler);
            _messageBroker.Subscribe<SetHomeAccountMessage>(SetHomeAccountMessage_Handler);
        }

        public void OnAppStart(JObject extras)
        {
            // The background task is not awaited, so OnAppStart returns at once.
            // ResolveStartupAccount catches its own exceptions and always publishes the startup
            // message.
            _invocationManager.InvokeOnBackgroundThreadAsync(() => ResolveStartupAccount(extras, CancellationToken.None));
        }

        public Task<bool> SelectOrganisationAccount()
        {
            // The completion source passes the background result back to the caller. It completes
            // false when no organisation account is configured or found, true once the switch has
            // finished, and faulted if any step throws.
            var output = new TaskCompletionSource<bool>();
            _invocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                try
                {
                    var account = await TryGetOrganisationAccount(CancellationToken.None);
                    if (account == null)
                    {
                        output.SetResult(false);
                        return;
                    }
                    await SwitchAccounts(account);
                    output.SetResult(true);
                }
                catch (Exception e)
                {
                    output.TrySetException(e);
                }
            });
            return output.Task;
        }

        public async Task ResolveStartupAccount(JObject extras, CancellationToken cancellationToken)
        {
            IAccount startupAccount = null;
            try
            {
                // Stored accounts reach the model before the refresh. A home account is then still
                // available if the service call fails. RefreshAccounts reports that failure as
                // false instead of throwing.
                await RestoreFromPersistentStore();
                await RefreshAccounts(cancellationToken);

                Guid? referredAccountId;
                try
                {
                    // The referral lookup has its own five-second limit, separate from the
                    // caller's token. A timeout counts as no referral.
                    using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                    {
                        referredAccountId = await _appInstallReferringParamsService.GetReferredAccountId(cts.Token);
                    }
                    _trackEventManager.TrackDebugEvent($"Branch referredAccountId: {referredAccountId}");
                }
                catch (OperationCanceledException)
                {
                    _trackEventManager.TrackDebugEvent("GetReferredAccountId timed out");
                    referredAccountId = null;
                }


                if (referredAccountId != null)
                {
                    var accountId = referredAccountId.GetValueOrDefault();
                    startupAccount = await TryGetOrRefreshAccount(accountId, cancellationToken);
                    _trackEventManager.TrackDebugEvent($"Branch referred startupAccount: {startupAccount?.Name}");
                }
                else
                {
                    // With null extras there is no notification, and the stored home account is
                    // used.
                    var notification = extras is object ? Notification.FromJObject(extras) : null;

                    // A content library id in the notification selects that account. If the model
                    // does not have it yet, the accounts are refreshed from the service once.
                    if (notification?.ContentLibraryId is Guid accountId)
                    {
                        startupAccount = await TryGetOrRefreshAccount(accountId, cancellationToken);
                    }
                    else
                    {
                        startupAccount = _accountsModel.GetHomeAccount();
                        _trackEventManager.TrackDebugEvent($"Branch - stored startup account: {startupAccount?.Name}");
                    }
                }

                if (startupAccount is object)
                {
                    // Preparation is skipped at startup, so the app controller is not stopped
                    // before it is started.
                    await SwitchAccounts(startupAccount, extras, true);
                }

                if (startupAccount is object)
                {
                    _appDeviceRegistrationController.DoPushNotificationRegistrations();
                }
            }
            catch (Exception e)
            {
                _logger.Debug($"Unable to resolve startup account: {e.Message}");
                _trackEventManager.TrackHandledExceptionEvent(e);
            }
            finally
            {
                // Runs after success and after a caught exception alike. It carries the model's
                // current selection, which is not necessarily startupAccount if no switch happened
                // or the switch threw.
                var msg = new StartupAccountMessage(_accountsModel.SelectedAccount);
                await _messageBroker.PublishAsync(msg);
            }
        }

        private Task<bool> RefreshAccountsMessage_Handler(RefreshAccountsMessage message)
        {
            return RefreshAccounts(CancellationToken.None);
        }

        private async Task<bool> SelectAccountMessage_Handler(SelectAccountMessage message)
        {
            await SwitchAccounts(message.Account);
            return true;
        }

        private void SetHomeAccountMessage_Handler(SetHomeAccountMessage message)
        {
            // Clears and saves the home flag on each model account that has it, then flags and
            // saves the message's account. Push registrations are then redone for the new home
            // account.
            _invocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                foreach (var account in _accountsModel.Accounts)
                {
                    if (account.IsHomeAccount)
                    {
                        account.IsHomeAccount = false;
                        await _accountsPersistentStore.Save(account);
                    }
                }

                message.Account.IsHomeAccount = true;
                await _accountsPersistentStore.Save(message.Account);

                _appDeviceRegistrationController.DoPushNotificationRegistrations();
            });
        }

        private void SwitchAccountOnNotificationMessage_Handler(SwitchAccountOnNotificationMessage message)
        {
            _invocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                Guid accountId;
                if (message.Notification.ContentLibraryId is Guid projectAccountId)
                {
                    accountId = projectAccountId;
                }
                else
                {
                    // Notifications without a content library id are ignored.
                    return;
                }

                var account = await TryGetOrRefreshAccount(accountId, CancellationToken.None);
                if (account == null)
                {
                    return;
                }

                // The serialised notification becomes the extras passed to the app controller's
                // OnStart.
                await SwitchAccounts(account, message.Notification.Serialised);
            });
        }

        private async Task<bool> SelectOrganisationAccountMessage_Handler(SelectOrganisationAccountMessage message)
        {
            return await SelectOrganisationAccount();
        }

        /// <summary>
        /// Merges the service's list into the model, removes model accounts the service no longer
        /// returns, and then applies both changes to the store. Example: model {A, B}, service {B,
        /// C}: B and C are upserted and saved, and A is removed from the model and the store. Any
        /// exception, including one from the store, is logged and returns false, and by then the
        /// model may already have changed.
        /// </summary>
        private async Task<bool> RefreshAccounts(CancellationToken cancellationToken)
        {
            try
            {
                var accounts = await _uniAppService.GetAccounts(cancellationToken);
                var updatedAccounts = _accountsModel.UpsertAccounts(accounts);

                // Runs after the upsert, so accounts the service just returned are never in the
                // removal list. ToList fixes the list before RemoveAccounts changes the model.
                var removedAccounts = _accountsModel.Accounts.Where(account => accounts.All(a => !a.Id.Equals(account.Id))).ToList();
                _accountsModel.RemoveAccounts(removedAccounts);

                await _accountsPersistentStore.Save(updatedAccounts);
                await _accountsPersistentStore.Remove(removedAccounts);

                return true;
            }
            catch (Exception e)
            {
                _logger.Debug($"Unable to get universal app accounts: {e.Message}");
                _trackEventManager.TrackHandledExceptionEvent(e);
                return false;
            }
        }


        /// <summary>
        /// Checks the model first and calls the service only when the id is unknown. Returns null
        /// if the account is still missing after the refresh, including when the refresh failed.
        /// </summary>
        private async Task<IAccount> TryGetOrRefreshAccount(Guid accountId, CancellationToken cancellationToken)
        {
            var account = _accountsModel.GetAccount(accountId);
            if (account == null)
            {
                await RefreshAccounts(cancellationToken);
                account = _accountsModel.GetAccount(accountId);
            }

            return account;
        }

        private async Task<IAccount> TryGetOrganisationAccount(CancellationToken cancellationToken)
        {
            // An empty configured id means there is no organisation account, so null is returned
            // without calling the service.
            if (_appConfigManager.StaticConfig.OrganisationAccountId.Equals(Guid.Empty))
            {
                return null;
            }
            var account = await TryGetOrRefreshAccount(_appConfigManager.StaticConfig.OrganisationAccountId, cancellationToken);

            return account;
        }

        private Task SwitchAccounts(IAccount account)
        {
            return SwitchAccounts(account, null);
        }

        private Task SwitchAccounts(IAccount account, JObject extras)
        {
            return SwitchAccounts(account, extras, false);
        }

        /// <summary>
        /// The selection is set before the splash navigation and the restart, so the restarted app
        /// controller sees the new account. Without skipPreparation, an app controller in the
        /// Started state is stopped, and the code waits for it to stop before restarting it.
        /// </summary>
        private async Task SwitchAccounts(IAccount account, JObject extras, bool skipPreparation)
        {
            _accountsModel.SelectedAccount = account;

            await _navigationService.Navigate<AccountSwitchingSplashViewModel>();

            if (!skipPreparation)
            {
                if (_appController.State.Equals(AppControllerStates.Started))
                {
                    _appController.OnStop();
                    await WaitAppControllerStopped(CancellationToken.None);
                }
            }

            // The first account switched to while no home account exists becomes the home account,
            // unless it is the configured organisation account. Example: with no home account,
            // switching to a personal account flags and saves it, and a later switch to the
            // organisation account changes nothing.
            if (_accountsModel.GetHomeAccount() == null
            && !account.Id.Equals(_appConfigManager.StaticConfig.OrganisationAccountId))
            {
                account.IsHomeAccount = true;
                await _accountsPersistentStore.Save(account);
                // The device id request is awaited before push registrations start.
                await _appDeviceRegistrationController.GetAppDeviceId();
                _appDeviceRegistrationController.DoPushNotificationRegistrations();
            }

            await Task.Delay(TimeSpan.FromSeconds(1));
            // OnStart gets the extras, which are null for plain selections. The method then waits
            // until the app controller reports it has started.
            _appController.OnStart(extras);

            await WaitAppControllerStarted(CancellationToken.None);
        }

        private async Task<IEnumerable<IAccount>> RestoreFromPersistentStore()
        {
            // Upserts stored accounts into the model without removing any already there.
            var accounts = await _accountsPersistentStore.RestoreAll();
            _accountsModel.UpsertAccounts(accounts);
            return accounts;
        }
    }
}
