/*
 * Immutable record of a stock image: the image source id, title and icon URL, all fixed when
 * constructed.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class StockImage
    {
        public StockImage(Guid imageSourceId, string title, string iconUrl)
        {
            ImageSourceId = imageSourceId;
            Title = title;
            IconUrl = iconUrl;
        }

        public Guid ImageSourceId { get; }

        public string Title { get; }

        public string IconUrl { get; }
    }
}
