/*
 * Pairs an id with a raw JSON string, both fixed at construction, plus a settable flag for whether
 * its assets have finished downloading.
 */
using System;
namespace PrivoDex.Core.Models.ValueObjects
{
    public class ContentJsonObject : IIdentifiableObject
    {
        public ContentJsonObject(Guid id, string json)
        {
            Id = id;
            Json = json;
        }

        public Guid Id { get; }

        public string Json { get; }

        public bool IsAssetDownloadComplete { get; set; }
    }
}
