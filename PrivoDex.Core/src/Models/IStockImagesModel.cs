using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    // The stock image collections offered as channel icons.
    public interface IStockImagesModel
    {
        MvxObservableCollection<ItemsGroup> StockImagesCollections { get; }
    }
}
