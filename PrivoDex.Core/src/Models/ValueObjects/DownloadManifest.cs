/*
 * Groups the assets of one download under an id; the asset list starts empty and cannot be
 * replaced, only filled.
 */
using System;
using System.Collections.Generic;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class DownloadManifest : IIdentifiableObject
    {
        public Guid Id { get; set; }

        public List<DownloadAsset> DownloadAssets { get; } = new List<DownloadAsset>();
    }
}
