/*
 * Downloads one asset's bytes over HTTP and writes them to a per-manifest folder under the
 * download root. Download runs synchronously and returns the saved file's path relative to that
 * root, or null after marking the asset Failed. Progress events update the asset's
 * DownloadProgress and pass the asset to the caller's callback. The WebClient and the progress
 * handler belong to this instance until Dispose releases them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using MvvmCross;

namespace PrivoDex.Core.Utilities
{
	public class AssetDownloaderClient : IDisposable
	{
		/// <summary>
		/// Resolved once, when the type is first used, so the IoC container must already hold an
		/// ILogManager by then.
		/// </summary>
		private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

		private readonly string _downloadPath;
		private readonly WebClient _webClient;
		private readonly IDownloadAsset _asset;
		private readonly Action<AssetDownloaderClient, IDownloadAsset> _progressCallback;
		private bool _disposed;

	    public AssetDownloaderClient(IDownloadAsset asset, string downloadPath, Action<AssetDownloaderClient, IDownloadAsset> progressCallback)
	    {
            _asset = asset;
            _downloadPath = downloadPath;
            _progressCallback = progressCallback;
	        _webClient = new WebClient();
	    }

		public string Download()
		{
		    try
		    {
		        var uri = new Uri(_asset.AssetUrl);
		        // The handler is attached before the download, which is awaited synchronously, so that
		        // progress reports during this download reach the callback.
		        _webClient.DownloadProgressChanged += AssetDownloaderWebClient_DownloadProgressChanged;
		        var data = Task.Run(() => _webClient.DownloadDataTaskAsync(uri)).GetAwaiter().GetResult();

		        // Each manifest gets its own folder named by its id in upper case, so assets from
		        // different manifests are kept apart.
		        var manifestDownloadPath = Path.Combine(_downloadPath, _asset.DownloadManifestId.ToString().ToUpper());

		        var fileName = uri.Segments.Last();
		        var filePath = Path.Combine(manifestDownloadPath, fileName);

		        if (!Directory.Exists(manifestDownloadPath))
		        {
		            Directory.CreateDirectory(manifestDownloadPath);
		        }

		        Logger.Debug($"Writing downloaded asset to - {filePath}");

		        File.WriteAllBytes(filePath, data);

                // Example: root /data/x and file /data/x/ABC/img.jpg return /ABC/img.jpg, with the
                // leading separator kept.
                return filePath.Substring(_downloadPath.Length); // note use of Substring because we store manifest relative to SpecialFolder.Personal (not absolute)
            }
		    catch (Exception e)
		    {
                // Any failure in the URI, the download, the folder or the write ends here, so
                // callers must treat null as failure and read the asset's status.
                Logger.Debug($"Downloading/Writing asset failed!{e.Message}");
                _asset.DownloadStatus = DownloadStatus.Failed;
				return null;
			}
		}

		public void Dispose()
		{
		    // Dispose can be called more than once; only the first call detaches the handler and
		    // disposes the WebClient.
		    if (_disposed)
		    {
		        return;
		    }

		    _disposed = true;
		    _webClient.DownloadProgressChanged -= AssetDownloaderWebClient_DownloadProgressChanged;
		    _webClient.Dispose();
		}

		private void AssetDownloaderWebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
		    if (_progressCallback == null)
		    {
		        return;
		    }

            // Skips the update and the callback when the percentage has not changed, so repeated
            // events with the same percentage fire the callback once.
            if (Math.Abs(_asset.DownloadProgress - e.ProgressPercentage) < 0.01)
            {
                return;
            }

			_asset.DownloadProgress = e.ProgressPercentage;

		    _progressCallback(this, _asset);
		}
	}
}
