/*
 * Checks sign-in state, fills a passed-in token (optionally with a context message), and starts
 * open or secure access; the token calls return no value, so results land on the token.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Services
{
    public interface IAuthenticationService
    {
        Task<bool> CheckIsAuthenticated();

        Task GetAuthenticationToken(IAuthenticationToken token);

        Task GetAuthenticationToken(IAuthenticationToken token, string authenticationContextMessage);

        Task InitOpenAccess();

        Task InitSecureAccess();
    }
}
