/*
 * Event data that passes along the asset being downloaded, so handlers can read its status and
 * progress.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.ApiLib.Events
{
	public class AssetDownloaderEventArgs : EventArgs
	{
		public AssetDownloaderEventArgs(IDownloadAsset downloadAsset)
		{
			DownloadAsset = downloadAsset;
		}

		public IDownloadAsset DownloadAsset { get; }
	}
}
