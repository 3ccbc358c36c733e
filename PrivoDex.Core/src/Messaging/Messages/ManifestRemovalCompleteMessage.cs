/*
 * Reports that removing a downloaded manifest has finished, identifying the manifest only by its
 * Guid.
 */
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class ManifestRemovalCompleteMessage
    {
        public ManifestRemovalCompleteMessage(Guid downloadManifestId)
        {
            DownloadManifestId = downloadManifestId;
        }

        public Guid DownloadManifestId { get; }
    }
}
