/*
 * Downloads and removes assets described by IDownloadAsset and raises a progress event for them;
 * relative asset paths can be turned into absolute file paths or URIs.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Events;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
	public interface IAssetDownloader
	{
		event EventHandler<AssetDownloaderEventArgs> AssetDownloadProgress;

		Task<string> DownloadAsset(IDownloadAsset asset);

		Task RemoveAsset(IDownloadAsset asset);

		string GetAssetAbsolutePath(string assetRelativePath);

		string GetAssetAbsoluteUri(string assetRelativePath);

		bool AssetExists(IDownloadAsset asset);
	}
}
