/*
 * Holds the latest search results and raises a SearchResults change notification only when a new
 * result set differs from the current one in order or content.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    public class SearchModel : MvxNotifyPropertyChanged, ISearchModel
    {
        private IReadOnlyCollection<ChannelFeedItem> _searchResults = new List<ChannelFeedItem>();

        public IReadOnlyCollection<ChannelFeedItem> SearchResults
        {
            get => _searchResults;
            private set
            {
                _searchResults = value;
                RaisePropertyChanged(() => SearchResults);
            }
        }

        public void SetSearchResults(IEnumerable<ChannelFeedItem> searchResults)
        {
            // SequenceEqual compares the items pairwise in order. An identical sequence returns
            // early, so no notification fires, and a null argument throws.
            if (searchResults.SequenceEqual(SearchResults ?? new List<ChannelFeedItem>()))
                return;

            SearchResults = new List<ChannelFeedItem>(searchResults);
        }

        public void ResetSearchResults()
        {
            SearchResults = new List<ChannelFeedItem>();
        }
    }
}
