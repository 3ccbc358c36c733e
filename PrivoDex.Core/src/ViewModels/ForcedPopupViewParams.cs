/*
 * Carries the feed item and its content into ForcedPopupViewModel.Prepare; the parameterless
 * constructor leaves both null, and the public setters let them be filled afterwards.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public class ForcedPopupViewParams
    {
        public ForcedPopupViewParams(ChannelFeedItem popupFeedItem,
            ChannelFeedItemContent popupContent)
        {
            PopupFeedItem = popupFeedItem;
            PopupContent = popupContent;
        }

        public ForcedPopupViewParams() : this(default(ChannelFeedItem),
            default(ChannelFeedItemContent))
        {
        }

        public ChannelFeedItem PopupFeedItem { get; set; }
        public ChannelFeedItemContent PopupContent { get; set; }
    }
}
