/*
 * Declares fetching the app's remote config as an IAppRemoteConfig, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IAppRemoteConfigService
    {
        Task<IAppRemoteConfig> GetRemoteConfig(CancellationToken cancellationToken);
    }
}
