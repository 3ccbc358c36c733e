/*
 * Converts DownloadAsset values to Realm rows and back, storing both ids as Guid strings and the
 * status as its enum name.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.ValueObjects;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class DownloadAssetRealmStore : PersistentStoreBase<DownloadAsset, DownloadAssetEntity>
    {
        protected override bool CreateEntity(Realm realm, DownloadAsset item, bool update)
        {
            //Process to insert new record
            var persistentEntity = new DownloadAssetEntity
            {
                Id = item.Id.ToString(),
                DownloadManifestId = item.DownloadManifestId.ToString(),
                AssetUrl = item.AssetUrl,
                LocalRelativePath = item.LocalRelativePath,
                DownloadStatus = item.DownloadStatus.ToString() ?? DownloadStatus.Unknown.ToString()
            };

            // With update true, Realm upserts on Id; without it, a repeated Id makes Add throw.
            realm.Add(persistentEntity, update);

            return true;
        }

        protected override DownloadAsset Translate(DownloadAssetEntity entity)
        {
            // Both id fields must hold valid Guid strings and the status must name a
            // DownloadStatus member, or the Parse calls throw. Rows written by CreateEntity meet
            // these rules.
            return new DownloadAsset()
            {
                Id = Guid.Parse(entity.Id),
                AssetUrl = entity.AssetUrl,
                LocalRelativePath = entity.LocalRelativePath,
                DownloadManifestId = Guid.Parse(entity.DownloadManifestId),
                DownloadStatus = (DownloadStatus)Enum.Parse(typeof(DownloadStatus), entity.DownloadStatus)
            };
        }
    }
}
