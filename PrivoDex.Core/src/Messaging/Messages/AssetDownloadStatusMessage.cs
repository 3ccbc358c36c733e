/*
 * Message reporting the status of one download asset, carried as the asset object itself.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    public class AssetDownloadStatusMessage
    {
        public DownloadAsset Asset { get; }
        public AssetDownloadStatusMessage(DownloadAsset asset)
        {
            Asset = asset;
        }
    }
}
