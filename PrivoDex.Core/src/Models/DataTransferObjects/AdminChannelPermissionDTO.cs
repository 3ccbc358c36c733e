/*
 * Links one user to one channel with view and publish flags, mapped to the JSON names groupId,
 * libraryUserId, canView and canPublish; Id is nullable.
 */
using System;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AdminChannelPermissionDTO
    {
        public Guid? Id { get; set; }
        [JsonProperty("groupId")]
        public Guid ChannelId { get; set; }
        [JsonProperty("libraryUserId")]
        public Guid UserId { get; set; }
        [JsonProperty("canView")]
        public bool UserCanView { get; set; }
        [JsonProperty("canPublish")]
        public bool UserCanPublish { get; set; }
    }
}
