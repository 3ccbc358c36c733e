/*
 * Records one visit to a channel, serialized under the JSON names groupId and visitedAt.
 */
using System;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ChannelClickDTO
    {

        [JsonProperty("groupId")]
        public Guid ChannelId { get; set; }

        [JsonProperty("visitedAt")]
        public DateTime VisitedAt { get; set; }
    }
}
