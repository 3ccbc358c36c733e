/*
 * Declares registering this device as an app device for an account from a registration DTO, with
 * or without cancellation and also as a guest, each giving an IAccountAppDevice. It also declares
 * registering or deregistering devices for push notifications per account, plus authentication and
 * sign-out.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IAppDeviceRegistrationService
    {
        Task<bool> Authenticate();

        Task<IAccountAppDevice> RegisterAppDevice(Guid accountId, DeviceRegistrationModelDTO dto);

        Task<IAccountAppDevice> RegisterAppDevice(Guid accountId, DeviceRegistrationModelDTO dto, CancellationToken cancellationToken);

        Task<IAccountAppDevice> RegisterGuestAppDevice(Guid accountId, DeviceRegistrationModelDTO dto);

        Task<bool> DeregisterAppDevicesForPNs(Guid accountId, DeregisterDevicesForPNsDTO dto);

        Task<bool> RegisterAppDevicesForPNs(Guid accountId, RegisterDevicesForPNsDTO dto);

        void SignOut();
    }
}
