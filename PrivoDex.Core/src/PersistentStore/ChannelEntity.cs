/*
 * Realm-stored record of a channel tied to an account and a parent channel id, with display data,
 * user permission flags and ordering indexes.
 */
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    [Preserve(AllMembers = true)]
    public class ChannelEntity : RealmObject, IIdentifiableRealmObject
    {
        /// <summary>
        /// As the primary key, each Id maps to at most one stored channel.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        public string AccountId { get; set; }

        public string ParentChannelId { get; set; }

        public string SingleRelatedContentItemId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string IconUrl { get; set; }

        public string HyperlinkUrl { get; set; }

        public bool HasSubChannels { get; set; }

        public bool UserCanPublish { get; set; }

        public bool UserCanPriorityPublish { get; set; }

        public bool HasEnabledPushNotifications { get; set; }

        public bool HasPublishedContent { get; set; }

        public int OrderIndex { get; set; }

        public int LevelIndex { get; set; }

        public bool IsUniAppChannel { get; set; }

        /// <summary>
        /// Realm needs a parameterless constructor, and Preserve stops the linker stripping it.
        /// </summary>
        [Preserve]
        public ChannelEntity() { }
    }
}
