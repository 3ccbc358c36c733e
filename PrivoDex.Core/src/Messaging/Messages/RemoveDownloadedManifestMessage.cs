/*
 * Asks for a downloaded manifest to be removed, identifying it only by its Guid.
 */
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class RemoveDownloadedManifestMessage
    {
        public RemoveDownloadedManifestMessage(Guid downloadManifestId)
        {
            DownloadManifestId = downloadManifestId;
        }

        public Guid DownloadManifestId { get; }
    }
}
