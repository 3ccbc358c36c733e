using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    // The app-device registration this device holds with an account; Id is the account id.
    public interface IAccountAppDevice : IIdentifiableObject
    {
        Guid AccountId { get; }

        Guid AppDeviceId { get; set; }

        DateTime LastUpdated { get; set; }

        // False once the registration is missing or due to be renewed.
        bool IsValid { get; }
    }
}
