/*
 * Persists download manifests in Realm by storing only each manifest's Guid as a string, so a
 * restored manifest carries its Id and nothing else.
 */
using System;
using PrivoDex.Core.Models.ValueObjects;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class DownloadManifestRealmStore : PersistentStoreBase<DownloadManifest, DownloadManifestEntity>
    {
        protected override bool CreateEntity(Realm realm, DownloadManifest item, bool update)
        {
            var entity = new DownloadManifestEntity();
            // Guid.ToString gives the same text the base store compares against when it looks up
            // or removes by id.
            entity.Id = item.Id.ToString();
                        
            realm.Add(entity, update);
            return true;
        }

        protected override DownloadManifest Translate(DownloadManifestEntity entity)
        {
            var downloadManifest = new DownloadManifest();
            downloadManifest.Id = new Guid(entity.Id);
            
            return downloadManifest;
        }
    }

    public class DownloadManifestEntity : RealmObject, IIdentifiableRealmObject
    {
        [PrimaryKey, Preserve] public string Id { get; set; }        

        [Preserve]
        public DownloadManifestEntity()
        {
        }
    }
}
