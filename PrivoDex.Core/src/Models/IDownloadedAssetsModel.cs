/*
 * Declares the store for offline downloads. Manifests are added synchronously, but removed and
 * read asynchronously. Assets can be listed in full or by manifest id, or looked up by remote URL
 * or by local path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    // The download manifests and assets kept for offline content.
    public interface IDownloadedAssetsModel
    {
        void AddDownloadManifest(DownloadManifest downloadManifestId);

        Task RemoveDownloadManifest(Guid downloadManifestId);

        Task<DownloadManifest> GetDownloadManifest(Guid downloadManifestId);

        Task AddDownloadAsset(DownloadAsset asset);

        Task RemoveDownloadedAsset(DownloadAsset asset);

        Task<List<DownloadAsset>> GetDownloadAssets();

        /// <summary>
        /// This overload narrows the asset list to the assets of one manifest.
        /// </summary>
        Task<List<DownloadAsset>> GetDownloadAssets(Guid downloadManifestId);

        Task<DownloadAsset> GetDownloadAsset(string assetUrl);

        Task<DownloadAsset> GetDownloadAssetByPath(string localPath);
    }
}
