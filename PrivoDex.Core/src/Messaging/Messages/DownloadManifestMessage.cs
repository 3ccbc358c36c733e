/*
 * Message carrying a download manifest, stored by reference exactly as passed to the constructor.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class DownloadManifestMessage
    {
        public DownloadManifestMessage(DownloadManifest manifest)
        {
            Manifest = manifest;
        }

        public DownloadManifest Manifest { get; }
    }
}
