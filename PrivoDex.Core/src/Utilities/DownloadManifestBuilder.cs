/*
 * Gathers asset URLs for one feed item into a DownloadManifest whose Id is the feed item's id.
 * Empty URLs and repeated URLs are skipped. Each new asset gets a fresh Guid and carries the
 * manifest's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Utilities
{
    public class DownloadManifestBuilder
    {
        public DownloadManifestBuilder(Guid channelFeedItemId)
        {
            Manifest = new DownloadManifest {Id = channelFeedItemId};
        }

        /// <summary>
        /// Holds the URLs accepted so far, so duplicates can be found without searching the
        /// manifest's assets.
        /// </summary>
        private readonly List<string> _assetUrlCache = new List<string>();

        public DownloadManifest Manifest { get; }

        public DownloadManifestBuilder AddAsset(string assetDownloadUrl)
        {
            if (string.IsNullOrEmpty(assetDownloadUrl))
            {
                return this;
            }

            // The comparison is exact and case-sensitive, so the same URL in different case is
            // added twice.
            if (_assetUrlCache.Any(a => a == assetDownloadUrl))
            {
                return this;
            }

            _assetUrlCache.Add(assetDownloadUrl);
            Manifest.DownloadAssets.Add(CreateAsset(assetDownloadUrl));
            return this;
        }

        private DownloadAsset CreateAsset(string assetUrl)
        {
            return new DownloadAsset {Id = Guid.NewGuid(), AssetUrl = assetUrl, DownloadManifestId = Manifest.Id};
        }
    }
}
