/*
 * A contract for account handling at app start: it takes start-up extras as a JObject, selects an
 * organisation account and resolves the startup account with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

namespace PrivoDex.Core.Controllers
{
	public interface IAccountsController
    {
		void OnAppStart(JObject extras);

		Task<bool> SelectOrganisationAccount();

		Task ResolveStartupAccount(JObject extras, CancellationToken cancellationToken);
	}
}
