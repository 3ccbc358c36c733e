/*
 * One page viewing session in a group, with start and end times and the media and file block views
 * inside it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ViewingSessionModelDTO
    {
        [JsonProperty("groupId")]
        public Guid GroupId { get; set; }

        [JsonProperty("contentPageId")]
        public Guid ContentPageId { get; set; }

        [JsonProperty("startedAt")]
        public DateTime StartedAt { get; set; }

        [JsonProperty("endedAt")]
        public DateTime EndedAt { get; set; }

        [JsonProperty("mediaBlockViews")]
        public List<MediaBlockViewModelDTO> MediaBlockViews { get; set; }

        /// <summary>
        /// Sent under the JSON name fileBLockViews exactly as written, capital L included.
        /// </summary>
        [JsonProperty("fileBLockViews")]
        public List<FileBlockViewModelDTO> FileBlockViews { get; set; }
    }
}
