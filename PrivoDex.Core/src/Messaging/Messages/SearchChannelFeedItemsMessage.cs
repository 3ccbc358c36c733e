using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Search channel feed items by search terms, may be empty text, or by author.
    /// </summary>
    public class SearchChannelFeedItemsMessage
    {
        public SearchChannelFeedItemsMessage(string searchTerms)
        {
            SearchCriteria = new SearchCriteria()
            {
                SearchTerms = searchTerms
            };
        }

        public SearchChannelFeedItemsMessage(Guid authorUserId)
        {
            SearchCriteria = new SearchCriteria()
            {
                AuthorUserId = authorUserId
            };
        }

        public SearchCriteria SearchCriteria { get; }

    }
}
