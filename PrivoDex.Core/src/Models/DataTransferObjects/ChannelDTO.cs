using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    /// <summary>
    /// A channel with its ids, text and links, nested child channels, publish rights, push opt-out
    /// state and ordering.
    /// </summary>
    public class ChannelDTO
    {
        public Guid Id { get; set; }
        public Guid AccountId { get; set; }
        public Guid SingleRelatedContentItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string IconUrl { get; set; }
        public string HyperlinkUrl { get; set; }
        /// <summary>
        /// Child channels use the same type, so the tree can nest to any depth. No list is created
        /// here.
        /// </summary>
        public List<ChannelDTO> Channels { get; set; }
        public bool UserCanPublish { get; set; }
        public bool UserCanPriorityPublish { get; set; }
        public bool DeviceOptedOutForPushNotifications { get; set; }

        /// <summary>
        /// Read from and written to the JSON name hasContent.
        /// </summary>
        [JsonProperty("hasContent")]
        public bool HasPublishedContent { get; set; }
        public int OrderIndex { get; set; }

        /// <summary>
        /// Includes id, name, description, links and order; account, child channels and flags are
        /// left out.
        /// </summary>
        public override string ToString()
        {
            return $"Id = {Id.ToString()}, Name = {Name}, Description = {Description}, IconUrl = {IconUrl}, HyperlinkUrl = {HyperlinkUrl}, OrderIndex = {OrderIndex}";
        }
    }
}
