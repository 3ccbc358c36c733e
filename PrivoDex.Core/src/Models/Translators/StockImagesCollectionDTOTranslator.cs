/*
 * Turns stock image collections into ItemsGroups, one per collection titled with its Title, each
 * holding a StockImage per image built from its source Id, title and icon URL. Input and image
 * order are kept; an empty input gives an empty list, while a null StockImages list throws.
 */
using System.Collections.Generic;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models.Translators
{
    public static class StockImagesCollectionDTOTranslator
    {
        public static IList<ItemsGroup> Translate(IList<StockImagesCollectionDTO> stockImagesCollectionDTOs)
        {
            List<ItemsGroup> itemsGroups = new List<ItemsGroup>();
            foreach (StockImagesCollectionDTO stockImagesCollectionDto in stockImagesCollectionDTOs)
            {
                var itemsGroup = new ItemsGroup(stockImagesCollectionDto.Title);
                foreach (StockImageDTO stockImageDto in stockImagesCollectionDto.StockImages)
                {
                    itemsGroup.Add(
                        new StockImage(stockImageDto.ImageSourceId,
                                       stockImageDto.Title,
                                       stockImageDto.IconUrl));
                }
                itemsGroups.Add(itemsGroup);
            }
            return itemsGroups;
        }
    }
}
