using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    // This device's registration with an account. A registration older than RenewalPeriod is
    // renewed with the server under the same app-device id.
    public class AccountAppDevice : IAccountAppDevice
    {
        private static readonly TimeSpan RenewalPeriod = TimeSpan.FromDays(7);

        public AccountAppDevice(Guid accountId)
        {
            AccountId = accountId;
        }

        public Guid Id => AccountId;

        public Guid AccountId { get; }

        public Guid AppDeviceId { get; set; }

        // UTC.
        public DateTime LastUpdated { get; set; }

        public bool IsValid => AppDeviceId != Guid.Empty && DateTime.UtcNow - LastUpdated < RenewalPeriod;
    }
}
