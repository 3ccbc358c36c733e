/*
 * Request body pairing app device ids with a push notification channel id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class RegisterDevicesForPNsDTO
    {

        /// <summary>
        /// Starts with an empty list, so ids can be added directly.
        /// </summary>
        public RegisterDevicesForPNsDTO()
        {
            AppDeviceIds = new List<string>();
        }

        [JsonProperty("appDeviceIds")]
        public IList<string> AppDeviceIds { get; set; }

        [JsonProperty("pushNotificationChannelId")]
        public string PushNotificationChannelId { get; set; }
    }
}
