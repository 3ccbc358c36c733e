/*
 * A stock image entry: image source id, title and icon link.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class StockImageDTO
    {
        public Guid ImageSourceId { get; set; }
        public string Title { get; set; }
        public string IconUrl { get; set; }
    }
}
