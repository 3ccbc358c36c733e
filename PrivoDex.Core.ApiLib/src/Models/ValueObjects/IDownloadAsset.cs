using System;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
	/// <summary>
	/// One downloadable asset: its id, source URL, the manifest id it belongs to, its current
	/// status and progress, and its path relative to local storage.
	/// </summary>
	public interface IDownloadAsset
	{
		Guid Id { get; set; }

		string AssetUrl { get; set; }

		Guid DownloadManifestId { get; set; }

		DownloadStatus DownloadStatus { get; set; }

		double DownloadProgress { get; set; }

		string LocalRelativePath { get; set; }
	}
}
