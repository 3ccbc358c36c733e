/*
 * Records one playback of a media block source: start and end times, and in and out points as
 * longs, under camelCase JSON names.
 */
using System;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class MediaBlockViewModelDTO
    {
        [JsonProperty("mediaBlockId")]
        public Guid MediaBlockId { get; set; }

        [JsonProperty("mediaSourceId")]
        public Guid MediaSourceId { get; set; }

        [JsonProperty("startedAt")]
        public DateTime StartedAt { get; set; }

        [JsonProperty("endedAt")]
        public DateTime EndedAt { get; set; }

        [JsonProperty("inPoint")]
        public long InPoint { get; set; }

        [JsonProperty("outPoint")]
        public long OutPoint { get; set; }
    }
}
