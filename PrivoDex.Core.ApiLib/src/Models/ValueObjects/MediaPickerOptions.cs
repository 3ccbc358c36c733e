/*
 * Settings for one media pick: the source, the accepted media types and how the image output is
 * handled.
 */
using System.Collections.Generic;
using System.Drawing;
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public class MediaPickerOptions
    {
        /// <summary>
        /// Passing null as the params array leaves MediaTypes empty.
        /// </summary>
        public MediaPickerOptions(MediaPickerSource source) : this(source, null)
        { }

        public List<MediaPickerMediaType> MediaTypes { get; } = new List<MediaPickerMediaType>();

        public MediaPickerOptions(MediaPickerSource source, params MediaPickerMediaType[] mediaTypes)
        {
            // A null array would make AddRange throw, so it is skipped here.
            if (mediaTypes != null)
                MediaTypes.AddRange(mediaTypes);
            Source = source;
        }

        public MediaPickerSource Source { get; set; }

        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// The defaults are medium compression, removal of intermediate files and a 1000 by 1000
        /// downsample size.
        /// </summary>
        public MediaPickerCompressionLevel CompressionLevel { get; set; } =
            MediaPickerCompressionLevel.Medium;

        public bool ClearIntermediateFiles { get; set; } = true;

        public Size DownsampleImageSize { get; set; } = new Size(1000, 1000);
    }
}
