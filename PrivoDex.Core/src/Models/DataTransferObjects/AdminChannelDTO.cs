/*
 * Holds a channel as exchanged in JSON, where JsonProperty maps the wire names isOpenAccess,
 * allUsersCanView and groups onto IsPublic, IsSecure and Channels; Channels holds the same type,
 * so channels nest to any depth.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    internal class AdminChannelDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string HyperlinkUrl { get; set; }
        [JsonProperty("isOpenAccess")]
        public bool IsPublic { get; set; }
        [JsonProperty("allUsersCanView")]
        public bool IsSecure { get; set; }
        public int OrderIndex { get; set; }
        public ImageSourceDTO IconSource { get; set; }
        [JsonProperty("groups")]
        public List<AdminChannelDTO> Channels { get; set; }
        public AuditDetailsDTO Created { get; set; }
    }
}
