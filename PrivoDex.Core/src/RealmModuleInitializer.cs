/*
 * Registers a fixed list of entity types with Realm's default schema through
 * RealmSchema.AddDefaultTypes. Initialize should run before any Realm is opened with the default
 * schema, so that these types are included in it.
 */
using Realms;
using Realms.Schema;

using PrivoDex.Core.PersistentStore;

class RealmModuleInitializer
{
    public static void Initialize()
    {
        // A new entity class has to be added to this array to become part of the default schema.
        RealmSchema.AddDefaultTypes( new []
        {
            typeof(AccountAppDeviceEntity),
            typeof(AccountEntity),
            typeof(AccountRemoteConfigEntity),
            typeof(AnalyticsReportStateEntity),
            typeof(AppRemoteConfigStateEntity),
            typeof(AppRuntimeFlagsStateEntity),
            typeof(ChannelEntity),
            typeof(ChannelFeedItemEntity),
            typeof(CommentEntity),
            typeof(CommentMediaAttachmentEntity),
            typeof(ContentJsonObjectEntity),
            typeof(DownloadAssetEntity),
            typeof(DownloadManifestEntity),
            typeof(QueueObject),
            typeof(UserEntity),
        } );
    }
}
