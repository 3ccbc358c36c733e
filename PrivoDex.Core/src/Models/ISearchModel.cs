using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    // The feed items found by the last search.
    public interface ISearchModel : IMvxNotifyPropertyChanged
    {
        IReadOnlyCollection<ChannelFeedItem> SearchResults { get; }

        void SetSearchResults(IEnumerable<ChannelFeedItem> searchResults);

        void ResetSearchResults();
    }
}
