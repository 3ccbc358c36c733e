/*
 * Describes a device for registration: id, operating system and version, app version parts,
 * platform, vendor and form factor, all under camelCase JSON names.
 */
using System;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class DeviceRegistrationModelDTO
    {

        [JsonProperty("appDeviceId")]
        public Guid AppDeviceId { get; set; }

        [JsonProperty("operatingSystemType")]
        public OperatingSystemType OperatingSystemType { get; set; }

        [JsonProperty("appMajorVersion")]
        public int AppMajorVersion { get; set; }

        [JsonProperty("appMinorVersion")]
        public int AppMinorVersion { get; set; }

        [JsonProperty("appRevision")]
        public int AppRevision { get; set; }

        /// <summary>
        /// Expression-bodied and get-only, so every instance serializes 1 here and callers cannot
        /// change it.
        /// </summary>
        [JsonProperty("pushNotificationProviderType")]
        public int PushNotificationProviderType => 1;

        [JsonProperty("platformType")]
        public ClientPlatformType PlatformType { get; set; }

        [JsonProperty("deviceVendor")]
        public string DeviceVendor { get; set; }

        [JsonProperty("operatingSystemVersion")]
        public string OperatingSystemVersion { get; set; }

        [JsonProperty("formFactorType")]
        public FormFactorType FormFactorType { get; set; }
    }
}
