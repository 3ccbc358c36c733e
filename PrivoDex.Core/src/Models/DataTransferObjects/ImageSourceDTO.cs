/*
 * An image with scaled variants, plus helpers that pick one variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ImageSourceDTO
    {
        public Guid Id { get; set; }
        public IList<ScaledImageSourceDTO> ScaledImageSources { get; set; }

        /// <summary>
        /// Keeps entries whose size is thumbnail and takes the highest Scale, so scales 1, 3 and 2
        /// give 3. Returns null if there is no list or no thumbnail.
        /// </summary>
        public ScaledImageSourceDTO GetLargestThumbnail() => ScaledImageSources?
            .Where(i => i.size == "thumbnail")
            .OrderByDescending(i => i.Scale)
            .FirstOrDefault();

        public ScaledImageSourceDTO GetFull() => ScaledImageSources?
            .FirstOrDefault(i => i.size == "full");
    }
}
