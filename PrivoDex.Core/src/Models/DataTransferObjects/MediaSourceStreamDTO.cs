/*
 * One stream of a media source; its bit rate is kept as text.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class MediaSourceStreamDTO
    {
        public Guid Id { get; set; }
        public string BitRate { get; set; }
        public string Url { get; set; }
    }
}
