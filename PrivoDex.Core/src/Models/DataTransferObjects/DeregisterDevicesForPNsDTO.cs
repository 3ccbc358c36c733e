/*
 * Request body listing app device ids to deregister.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class DeregisterDevicesForPNsDTO
    {
        /// <summary>
        /// Starts with an empty list, so callers can add ids without creating one.
        /// </summary>
        public DeregisterDevicesForPNsDTO()
        {
            AppDeviceIds = new List<string>();
        }

        [JsonProperty("appDeviceIds")]
        public IList<string> AppDeviceIds { get; set; }
    }
}
