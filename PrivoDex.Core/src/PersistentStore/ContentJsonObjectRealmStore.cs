/*
 * Converts ContentJsonObject values to Realm rows and back, copying the id as a Guid string along
 * with the JSON text and the download-complete flag.
 */
using System;
using PrivoDex.Core.Models.ValueObjects;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class ContentJsonObjectRealmStore : PersistentStoreBase<ContentJsonObject, ContentJsonObjectEntity>
    {
        protected override ContentJsonObject Translate(ContentJsonObjectEntity entity)
        {
            // Guid.Parse throws if a stored Id is not a valid Guid string.
            return new ContentJsonObject(Guid.Parse(entity.Id), entity.DetailJson){IsAssetDownloadComplete = entity.IsAssetDownloadComplete};
        }

        protected override bool CreateEntity(Realm realm, ContentJsonObject item, bool update)
        {
            //Process to insert new record
            var persistentEntity = new ContentJsonObjectEntity()
            {
                Id = item.Id.ToString(),
                DetailJson = item.Json,
                IsAssetDownloadComplete = item.IsAssetDownloadComplete
            };

            // With update true, this overwrites the row with the same Id, replacing the JSON and
            // the flag together.
            realm.Add(persistentEntity, update);

            return true;
        }
    }
}
