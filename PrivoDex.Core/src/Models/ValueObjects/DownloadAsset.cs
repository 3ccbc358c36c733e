/*
 * Records one file to fetch for a download manifest: its source URL, owning manifest id, status,
 * progress and local relative path. A new asset starts with DownloadStatus.Start, and the other
 * fields stay at their defaults until set.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class DownloadAsset:IDownloadAsset, IIdentifiableObject
    {
        public DownloadAsset()
        {
            DownloadStatus = DownloadStatus.Start;
        }

        public Guid Id { get; set; }

        public string AssetUrl { get; set; }

        public Guid DownloadManifestId { get; set; }

        public DownloadStatus DownloadStatus { get; set; }

        public double DownloadProgress { get; set; }

        public string LocalRelativePath { get; set; }
    }
}
