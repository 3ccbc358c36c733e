/*
 * A search contract that runs a SearchCriteria asynchronously with cancellation and has a settable
 * SearchResultsLimit.
 */
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Controllers
{
    public interface IChannelFeedSearchController
    {
        int SearchResultsLimit { get; set; }

        Task Search(SearchCriteria searchCriteria, CancellationToken cancellationToken);
    }
}
