/*
 * Reports that a download manifest has finished. The status defaults to Downloaded, so callers
 * pass a status only for other outcomes.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class ManifestDownloadCompleteMessage
    {
        public ManifestDownloadCompleteMessage(DownloadManifest manifest, DownloadStatus status = DownloadStatus.Downloaded)
        {
            Manifest = manifest;
            Status = status;
        }
        public DownloadManifest Manifest { get;  }
        public DownloadStatus Status { get; }
    }
}
