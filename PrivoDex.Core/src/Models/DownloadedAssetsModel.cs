/*
 * Keeps download manifests and their assets in two separate persistent stores, linked by each
 * asset's DownloadManifestId. Adding a manifest saves the manifest record and then each of its
 * assets one by one. Reading a manifest restores the record and reattaches the stored assets whose
 * manifest id matches. Every asset lookup loads all stored assets and filters them in memory, so
 * its cost grows with the total number of assets. Removing a manifest deletes only the manifest
 * record, and its assets stay in the asset store until they are removed individually.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;

namespace PrivoDex.Core.Models
{
    public class DownloadedAssetsModel : IDownloadedAssetsModel
    {
        private readonly IPersistentStore<DownloadManifest> _downloadManifestStore;
        private readonly IPersistentStore<DownloadAsset> _downloadAssetStore;

        public DownloadedAssetsModel(
            IPersistentStore<DownloadManifest> downloadManifestStore,
            IPersistentStore<DownloadAsset> downloadAssetStore)
        {
            _downloadManifestStore = downloadManifestStore;
            _downloadAssetStore = downloadAssetStore;
        }

        /// <summary>
        /// Blocks the caller until the manifest and all its assets are saved. The awaits run inside
        /// Task.Run, so their continuations stay off the caller's synchronization context while the
        /// caller waits. Assets are saved in order, one after another, and an exception from any
        /// save is rethrown to the caller by GetResult.
        /// </summary>
        public void AddDownloadManifest(DownloadManifest downloadManifestId)
        {
            Task.Run(async () =>
            {
                await _downloadManifestStore.Save(downloadManifestId);
                foreach(var asset in downloadManifestId.DownloadAssets)
                {
                    await AddDownloadAsset(asset);
                }
            }).GetAwaiter().GetResult();
        }

        public Task RemoveDownloadManifest(Guid downloadManifestId)
        {
            return _downloadManifestStore.Remove(downloadManifestId);
        }

        public async Task<DownloadManifest> GetDownloadManifest(Guid downloadManifestId)
        {
            // Restore may yield null. The null-conditional call below then skips attaching assets,
            // and null is returned even though the asset list was still loaded.
            var manifest = await _downloadManifestStore.Restore(downloadManifestId);
            var assets = await GetDownloadAssets(downloadManifestId);
            manifest?.DownloadAssets.AddRange(assets);
            return manifest;
        }

        public Task AddDownloadAsset(DownloadAsset asset)
        {
            return _downloadAssetStore.Save(asset);
        }

        public Task RemoveDownloadedAsset(DownloadAsset asset)
        {
            return _downloadAssetStore.Remove(asset.Id);
        }

        public async Task<List<DownloadAsset>> GetDownloadAssets()
        {
            return (await _downloadAssetStore.RestoreAll()).ToList();
        }

        public async Task<List<DownloadAsset>> GetDownloadAssets(Guid downloadManifestId)
        {
            // Filters the full asset list, so a manifest id with no stored assets gives an empty
            // list rather than null.
            return (await GetDownloadAssets()).Where(a => a.DownloadManifestId.Equals(downloadManifestId)).ToList();
        }

        public async Task<DownloadAsset> GetDownloadAsset(string assetUrl)
        {
            var assets = await GetDownloadAssets();
            // List.Find returns the first asset whose URL matches exactly, or null when none
            // matches.
            return assets.Find(a => a.AssetUrl.Equals(assetUrl));
        }

        public async Task<DownloadAsset> GetDownloadAssetByPath(string localPath)
        {
            var assets = await GetDownloadAssets();
            // The path must match exactly, with the same case, and null is returned when no asset
            // matches.
            return assets.Find(a => a.LocalRelativePath.Equals(localPath));
        }
    }
}
