/*
 * Supplies this device's app id asynchronously and triggers push notification registration.
 */
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Controllers
{
    public interface IAppDeviceRegistrationController
    {
        Task<Guid> GetAppDeviceId();

        void DoPushNotificationRegistrations();
    }
}
