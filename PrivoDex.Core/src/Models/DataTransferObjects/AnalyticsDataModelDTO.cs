/*
 * Carries one analytics upload as JSON: session type, device id, viewing sessions and channel
 * clicks.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AnalyticsDataModelDTO
    {

        [JsonProperty("sessionType")]
        public AnalyticsSessionType SessionType { get; set; }

        [JsonProperty("userDeviceId")]
        public Guid UserDeviceId { get; set; }

        /// <summary>
        /// Get-only and created up front, so callers append to these lists rather than replace
        /// them. The channel clicks are sent under the name groupClicks.
        /// </summary>
        [JsonProperty("viewingSessions")]
        public List<ViewingSessionModelDTO> ViewingSessions { get; } = new List<ViewingSessionModelDTO>();

        [JsonProperty("groupClicks")]
        public List<ChannelClickDTO> ChannelClicks { get; } = new List<ChannelClickDTO>();
    }
}
