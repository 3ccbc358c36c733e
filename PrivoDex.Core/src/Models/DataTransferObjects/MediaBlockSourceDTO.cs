/*
 * A media item with a preview still and streams, plus a helper choosing the highest bit rate
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class MediaBlockSourceDTO
    {
        public Guid Id { get; set; }
        public int Duration { get; set; }
        public string Format { get; set; }
        public ImageSourceDTO PreviewStillSource { get; set; }
        public IList<MediaSourceStreamDTO> MediaSourceStreams { get; set; }

        /// <summary>
        /// BitRate text is parsed as long and unparseable values rank as 0, so 800 beats 64 and
        /// abc. Returns null if there is no list.
        /// </summary>
        public MediaSourceStreamDTO GetLargestMediaSourceStream() => MediaSourceStreams?
            .OrderByDescending(m => long.TryParse(Convert.ToString(m.BitRate), out var rate) ? rate : 0)
            .FirstOrDefault();
    }
}
