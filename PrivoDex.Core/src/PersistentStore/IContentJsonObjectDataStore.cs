using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.PersistentStore
{
    // Keeps the raw JSON of downloaded content, keyed by content id.
    public interface IContentJsonObjectDataStore
    {
        Task<string> GetJson(Guid id);

        void WriteJson(Guid id, string json);

        void DeleteJson(Guid id);

        Task MarkDownloadComplete(Guid id);
    }
}
