/*
 * Describes a channel to save, with each property given an explicit camel-case JSON name;
 * ParentChannelId goes out as parentGroupId, and both Guid fields are nullable so they can be left
 * unset.
 */
using System;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AdminSaveChannelDTO
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("hyperlinkUrl")]
        public string HyperlinkUrl { get; set; }
        [JsonProperty("parentGroupId")]
        public Guid? ParentChannelId { get; set; }
        [JsonProperty("iconSourceId")]
        public Guid? IconSourceId { get; set; }
        [JsonProperty("orderIndex")]
        public int OrderIndex { get; set; }
        [JsonProperty("isOpenAccess")]
        public bool IsPublic { get; set; }
        [JsonProperty("allUsersCanView")]
        public bool IsSecure { get; set; }
    }
}
