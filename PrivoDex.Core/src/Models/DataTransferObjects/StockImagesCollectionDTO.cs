/*
 * A titled group of stock images; no list is created here.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class StockImagesCollectionDTO
    {
        public string Title { get; set; }
        public IList<StockImageDTO> StockImages { get; set; }
    }
}
