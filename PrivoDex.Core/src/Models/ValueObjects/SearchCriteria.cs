/*
 * Settable search inputs: free-text terms plus an author id and a channel id.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class SearchCriteria
    {
        public string SearchTerms { get; set; }

        public Guid AuthorUserId { get; set; }

        public Guid ChannelId { get; set; }
    }
}
