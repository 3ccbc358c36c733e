/*
 * A sign-in contract: it checks for a valid authenticated session and authenticates with a token
 * and a context message.
 */
using System.Threading.Tasks;

using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.Controllers
{
    public interface ISignInController
    {
        Task<bool> CheckHasValidAuthenticatedSession();

		Task DoAuthentication(IAuthenticationToken token, string authenticationContextMessage);
    }
}
