/*
 * Pairs a picked file's Uri with its media type; both are set once, in the constructor.
 */
using System;
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public class MediaPickerFile
    {
        public MediaPickerFile(Uri uri, MediaPickerMediaType type)
        {
            Uri = uri;
            Type = type;
        }

        public Uri Uri { get; }

        public MediaPickerMediaType Type { get; }
    }
}
