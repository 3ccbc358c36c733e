/*
 * Stores downloaded assets under the app's Personal folder and maps relative asset paths to
 * absolute paths and file URIs there. The constructor fixes that root and creates it if it is
 * missing, and every other member builds on it. DownloadAsset hands the asset, the root and
 * TrackDownloadProgress to an AssetDownloaderClient. Each progress report from the client is
 * raised again as an AssetDownloadProgress event that carries the asset.
 */
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Events;
using System;
using System.Threading.Tasks;
using PrivoDex.Core.Utilities;
using System.IO;
using MvvmCross;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using Plugin.CurrentActivity;
using PrivoDex.Core.ApiLib.Utilities;
using System.Net.Http;

namespace PrivoDex.Droid.Utilities.Platform
{
    public class AssetDownloader : IAssetDownloader
    {
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
        private readonly string _downloadPath;

        public event EventHandler<AssetDownloaderEventArgs> AssetDownloadProgress;

        public AssetDownloader()
        {
            var downloadPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            _downloadPath = downloadPath;


            Logger.Debug(_downloadPath);

            if (!Directory.Exists(_downloadPath))
            {
                Directory.CreateDirectory(_downloadPath);
            }
        }

        /// <summary>
        /// The download runs synchronously on the calling thread. The returned task is already
        /// complete with Download's result, and the client is disposed once it returns.
        /// </summary>
        public Task<string> DownloadAsset(IDownloadAsset asset)
        {
            using (var assetDownloaderClient = new AssetDownloaderClient(asset, _downloadPath, TrackDownloadProgress))
            {
                return Task.FromResult(assetDownloaderClient.Download());
            }
        }

        /// <summary>
        /// Recursively deletes the folder named after the asset's manifest id in upper case. Any
        /// exception, including one for a missing folder, is swallowed and gives false instead of
        /// propagating.
        /// </summary>
        public Task RemoveAsset(IDownloadAsset asset)
        {
            try
            {
                Directory.Delete(Path.Combine(_downloadPath, asset.DownloadManifestId.ToString().ToUpper()), true);
                return Task.FromResult(true);
            }
            catch
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Checks for a file, not a folder, at the asset's LocalRelativePath under the download
        /// root.
        /// </summary>
        public bool AssetExists(IDownloadAsset asset)
        {
            return File.Exists(GetAssetAbsolutePath(asset.LocalRelativePath));
        }

        /// <summary>
        /// Joins with "/" without normalising. For example, root "/data/files" and "img/a.png" give
        /// "/data/files/img/a.png", and a relative path with a leading slash produces a double
        /// slash.
        /// </summary>
        public string GetAssetAbsolutePath(string assetRelativePath)
        {
            string absolutePath = string.Join("/", new[] { _downloadPath, assetRelativePath });

            return absolutePath;
        }

        public string GetAssetAbsoluteUri(string assetRelativePath)
        {
            string absoluteUri = Uri.UriSchemeFile + "://" + GetAssetAbsolutePath(assetRelativePath);

            return absoluteUri;
        }

        private void TrackDownloadProgress(AssetDownloaderClient client, IDownloadAsset asset)
        {
            AssetDownloadProgress?.Invoke(this, new AssetDownloaderEventArgs(asset));
        }
    }
}
