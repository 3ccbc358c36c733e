/*
 * Keeps a per-account app-device registration in a persistent store and registers it with a remote
 * service. GetAppDeviceId works on the organisation account and then the selected account, one
 * caller at a time. For each account it restores the stored registration, registers one when none
 * exists, and re-registers it when it is not valid. Registration uses the guest or the normal
 * service call depending on open-access mode, and only valid results are saved. A change of
 * open-access mode starts a background re-registration of both accounts. A push channel update
 * starts a pass that registers or deregisters every stored device for push notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Shared.Extensions;
using Xamarin.Essentials;
using DeviceIdiomExtensions = PrivoDex.Core.Shared.Extensions.DeviceIdiomExtensions;

namespace PrivoDex.Core.Controllers
{
    public class AppDeviceRegistrationController : IAppDeviceRegistrationController
    {
        private readonly ILogger _logger;
        private readonly IAppDeviceRegistrationService _deviceRegistrationService;
        private readonly IPersistentStore<IAccountAppDevice> _deviceRegistrationStore;
        private readonly ITrackEventManager _trackEventManager;
        private readonly IAccountsModel _accountsModel;
        private readonly IAppConfigManager _appConfigManager;
        private readonly IAppConfigManager _uniAppConfigManager;
        private readonly IPlatformServices _platformServices;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IInvocationManager _invocationManager;
        private readonly IMessageBroker _messageBroker;
        /// <summary>
        /// Lets only one GetAppDeviceId call at a time run the organisation-then-selected sequence,
        /// so two callers do not both register the same account.
        /// </summary>
        private readonly SemaphoreSlim _registrationSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Guards the background re-registration sequence on its own, independently of
        /// _registrationSemaphore, so lookups and mode-change updates can interleave.
        /// </summary>
        private readonly SemaphoreSlim _updateSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// The two IAppConfigManager instances have different roles: _appConfigManager supplies
        /// open-access mode and its change event, and _uniAppConfigManager supplies the
        /// organisation account id used for lookups and updates.
        /// </summary>
        public AppDeviceRegistrationController(ILogManager logManager,
            ITrackEventManager trackEventManager,
            IAppDeviceRegistrationService deviceRegistrationService,
            IPersistentStore<IAccountAppDevice> deviceRegistrationStore,
            IPlatformServices platformServices,
            IPushNotificationService pushNotificationService,
            IAppConfigManager appConfigManager,
            IAppConfigManager uniAppConfigManager,
            IInvocationManager invocationManager,
            IAccountsModel accountsModel,
            IMessageBroker messageBroker)
        {
            _logger = logManager.GetLog();
            _trackEventManager = trackEventManager;
            _deviceRegistrationService = deviceRegistrationService;
            _deviceRegistrationStore = deviceRegistrationStore;
            _platformServices = platformServices;
            _pushNotificationService = pushNotificationService;
            _appConfigManager = appConfigManager;
            _uniAppConfigManager = uniAppConfigManager;
            _invocationManager = invocationManager;
            _accountsModel = accountsModel;
            _messageBroker = messageBroker;

            // Subscriptions are made here, so channel and mode changes are handled from
            // construction onward.
            _pushNotificationService.ChannelIdUpdated += PushNotificationService_ChannelIdUpdated;
            _appConfigManager.OpenAccessModeChanged += AppConfigManager_OpenAccessModeChanged;
        }

        public async Task<Guid> GetAppDeviceId()
        {
            await _registrationSemaphore.WaitAsync();

            IAccount account = _accountsModel.GetAccount(_uniAppConfigManager.StaticConfig.OrganisationAccountId);
            // The result is discarded; this call only makes sure the organisation account has a
            // stored, valid registration before the selected account is handled.
            await GetAppDeviceIdForAccount(account);

            account = _accountsModel.SelectedAccount;
            Guid appDeviceId = await GetAppDeviceIdForAccount(account);

            _registrationSemaphore.Release();
            return appDeviceId;
        }

        /// <summary>
        /// Returns Guid.Empty on any failure after logging and tracking the message. Failures
        /// include a null account, a null registration, and store or service exceptions. When
        /// re-registration of an invalid record fails, the stored id it already held is returned.
        /// </summary>
        public async Task<Guid> GetAppDeviceIdForAccount(IAccount account)
        {
            try
            {
                if (account == null)
                {
                    throw new Exception("[AppDeviceRegistrationController] account equals null");
                }

                IAccountAppDevice accountAppDevice = await _deviceRegistrationStore.Restore(account.Id);
                if (accountAppDevice == null)
                {
                    accountAppDevice = await RegisterAccountAppDevice(account);
                }

                if (accountAppDevice == null)
                {
                    throw new Exception("Account app registration returned null");
                }

                // UpdateAccountAppDeviceRegistration copies a successful result onto this same
                // object, so the id returned below is the refreshed one.
                if (!accountAppDevice.IsValid)
                {
                    await UpdateAccountAppDeviceRegistration(accountAppDevice);
                }

                return accountAppDevice.AppDeviceId;
            }
            catch (Exception e)
            {
                _trackEventManager.TrackDebugEvent(e.Message);
                _logger.Debug(e.Message);
            }

            return Guid.Empty;
        }

        private Task<IAccountAppDevice> RegisterAccountAppDevice(IAccount account)
        {
            // A first registration sends Guid.Empty as the device id, whereas updates send the
            // existing id.
            DeviceRegistrationModelDTO deviceRegistrationModelDTO = GetDeviceRegistrationModel(Guid.Empty);
            return RegisterAccountAppDevice(account.Id, deviceRegistrationModelDTO);
        }

        /// <summary>
        /// Copies the new id and timestamp onto the passed object only when the service result is
        /// valid. The saved copy comes from RegisterAccountAppDevice, not from this object.
        /// </summary>
        private async Task UpdateAccountAppDeviceRegistration(IAccountAppDevice accountAppDevice)
        {
            DeviceRegistrationModelDTO deviceRegistrationModel = GetDeviceRegistrationModel(accountAppDevice.AppDeviceId);

            IAccountAppDevice updatedDevice =
                await RegisterAccountAppDevice(accountAppDevice.AccountId, deviceRegistrationModel);

            if (updatedDevice != null && updatedDevice.IsValid)
            {
                accountAppDevice.AppDeviceId = updatedDevice.AppDeviceId;
                accountAppDevice.LastUpdated = updatedDevice.LastUpdated;
            }
        }

        private async Task<IAccountAppDevice> RegisterAccountAppDevice(Guid accountId,
            DeviceRegistrationModelDTO deviceRegistrationModelDTO)
        {
            IAccountAppDevice accountAppDevice;
            // The mode is read at call time, so a mode change between registrations switches which
            // service call is used.
            if (_appConfigManager.IsOpenAccessMode)
            {
                accountAppDevice =
                    await _deviceRegistrationService.RegisterGuestAppDevice(accountId, deviceRegistrationModelDTO);
            }
            else
            {
                accountAppDevice =
                    await _deviceRegistrationService.RegisterAppDevice(accountId, deviceRegistrationModelDTO);
            }

            // Null or invalid results are returned to the caller but not persisted, so a later
            // Restore does not return them.
            if (accountAppDevice != null && accountAppDevice.IsValid)
            {
                await _deviceRegistrationStore.Save(accountAppDevice);
            }

            return accountAppDevice;
        }

        private DeviceRegistrationModelDTO GetDeviceRegistrationModel(Guid appDeviceId)
        {
            List<string> version = AppInfo.VersionString.Split('.').ToList();

            return new DeviceRegistrationModelDTO
            {
                AppDeviceId = appDeviceId,
                AppMajorVersion = int.Parse(version[0]),
                AppMinorVersion = int.Parse(version[1]),
                AppRevision = int.Parse(version[2]),
                DeviceVendor = _platformServices.DeviceVersion,
                OperatingSystemType = Xamarin.Essentials.DeviceInfo.Platform.ToOperatingSystemType(),
                OperatingSystemVersion = _platformServices.OperatingSystemVersion,
                PlatformType = Xamarin.Essentials.DeviceInfo.Platform.ToClientPlatformType(),
                FormFactorType = DeviceIdiomExtensions.ToFormFactorType(DeviceInfo.Idiom)
            };
        }

        /// <summary>
        /// Runs fire-and-forget on a background thread. Devices stored for the home account or the
        /// organisation account are registered for push notifications, and all others are
        /// deregistered. Both service calls are made under the selected account's id.
        /// </summary>
        public void DoPushNotificationRegistrations()
        {
            _invocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                DeregisterDevicesForPNsDTO deregisterAppDevicesDTO = new DeregisterDevicesForPNsDTO();
                RegisterDevicesForPNsDTO registerAppDevicesDTO = new RegisterDevicesForPNsDTO();
                // When no account is flagged as home, homeAccount?.Id is null and only the
                // organisation account's devices are registered.
                IAccount homeAccount = _accountsModel.Accounts.FirstOrDefault(a => a.IsHomeAccount);

                foreach (IAccountAppDevice accountAppDevice in await _deviceRegistrationStore.RestoreAll())
                {
                    if (accountAppDevice.AccountId == homeAccount?.Id || accountAppDevice.AccountId ==
                        _appConfigManager.StaticConfig.OrganisationAccountId)
                    {
                       registerAppDevicesDTO.AppDeviceIds.Add(accountAppDevice.AppDeviceId.ToString());
                    }
                    else
                    {
                        deregisterAppDevicesDTO.AppDeviceIds.Add(accountAppDevice.AppDeviceId.ToString());
                    }
                }

                // Deregistration is sent before registration, even when a list is empty; only the
                // register request carries the channel id.
                await _deviceRegistrationService.DeregisterAppDevicesForPNs(_accountsModel.SelectedAccount.Id,
                    deregisterAppDevicesDTO);

                registerAppDevicesDTO.PushNotificationChannelId = _pushNotificationService.ChannelId;
                await _deviceRegistrationService.RegisterAppDevicesForPNs(_accountsModel.SelectedAccount.Id,
                    registerAppDevicesDTO);
            });
        }

        private void PushNotificationService_ChannelIdUpdated(object sender, EventArgs e)
        {
            DoPushNotificationRegistrations();
        }

        private void AppConfigManager_OpenAccessModeChanged(object sender, EventArgs e)
        {
            OnAccountAppDeviceDetailsChange();
        }

        /// <summary>
        /// Re-registers the organisation account and then the selected account in the background.
        /// The sequence is serialised by _updateSemaphore, so repeated mode changes queue up rather
        /// than overlap.
        /// </summary>
        private void OnAccountAppDeviceDetailsChange()
        {
            _invocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                await _updateSemaphore.WaitAsync();

                IAccount account = _accountsModel.GetAccount(_uniAppConfigManager.StaticConfig.OrganisationAccountId);
                await TryUpdateAccountAppDeviceRegistrationForAccount(account);

                account = _accountsModel.SelectedAccount;
                await TryUpdateAccountAppDeviceRegistrationForAccount(account);

                _updateSemaphore.Release();
            });
        }

        /// <summary>
        /// Only refreshes an existing stored registration and never creates one; a null account or
        /// a missing record is a silent no-op, and exceptions are logged rather than thrown.
        /// </summary>
        private async Task TryUpdateAccountAppDeviceRegistrationForAccount(IAccount account)
        {
            try
            {
                if (account == null)
                {
                    return;
                }

                IAccountAppDevice accountAppDevice = await _deviceRegistrationStore.Restore(account.Id);
                if (accountAppDevice == null)
                {
                    return;
                }

                await UpdateAccountAppDeviceRegistration(accountAppDevice);
            }
            catch (Exception e)
            {
                _trackEventManager.TrackDebugEvent(e.Message);
                _logger.Debug(e.Message);
            }
        }
    }
}
