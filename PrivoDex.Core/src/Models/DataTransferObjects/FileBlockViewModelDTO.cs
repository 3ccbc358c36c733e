/*
 * Records when a given source of a file block was viewed, under camelCase JSON names.
 */
using System;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class FileBlockViewModelDTO
    {
        [JsonProperty("fileBlockId")]
        public Guid FileBlockId { get; set; }

        [JsonProperty("fileBlockSourceId")]
        public Guid FileBlockSourceId { get; set; }

        [JsonProperty("viewedAt")]
        public DateTime ViewedAt { get; set; }
    }
}
