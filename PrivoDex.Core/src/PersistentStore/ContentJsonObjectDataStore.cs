/*
 * Wraps a ContentJsonObject persistent store behind an interface keyed by id that deals only in
 * JSON text. Reads return that text, or null when no record exists. MarkDownloadComplete flags an
 * existing record through a read-modify-write.
 */
using PrivoDex.Core.Models.ValueObjects;
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.PersistentStore
{
    public class ContentJsonObjectDataStore : IContentJsonObjectDataStore
    {
        private readonly IPersistentStore<ContentJsonObject> _persistentStore;
        public ContentJsonObjectDataStore(IPersistentStore<ContentJsonObject> persistentStore)
        {
            _persistentStore = persistentStore;
        }
        public async Task<string> GetJson(Guid id)
        {
            var contentJsonObject = await _persistentStore.Restore(id);
            return contentJsonObject?.Json;
        }

        public void WriteJson(Guid id, string json)
        {
            _persistentStore.Save(new ContentJsonObject(id, json));
        }

        public void DeleteJson(Guid id)
        {
            _persistentStore.Remove(id);
        }

        public async Task MarkDownloadComplete(Guid id)
        {
            // Nothing is created when the id is unknown. The flag is set on the restored copy and
            // saved back, keeping its JSON.
            var contentJsonObj = await _persistentStore.Restore(id);
            if (contentJsonObj == null)
                return;
            contentJsonObj.IsAssetDownloadComplete = true;
            await _persistentStore.Save(contentJsonObj);
        }
    }
}
