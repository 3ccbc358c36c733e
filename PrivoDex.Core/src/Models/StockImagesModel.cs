/*
 * Holds the stock image collections in one observable list that is created once. The property is
 * get-only, so bound views see changes made to the list in place.
 */
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    // Filled by StockImagesController from IStockImagesService on RefreshStockImagesMessage.
    public class StockImagesModel : IStockImagesModel
    {
        public MvxObservableCollection<ItemsGroup> StockImagesCollections { get; } = new MvxObservableCollection<ItemsGroup>();
    }
}
