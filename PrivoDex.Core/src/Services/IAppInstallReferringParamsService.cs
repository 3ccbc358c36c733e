/*
 * Declares reading the link behind an app install and the referred account id, which is a nullable
 * Guid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    public interface IAppInstallReferringParamsService
    {
        Task<string> GetAppInstallReferringLink(CancellationToken cancellationToken);

        Task<Guid?> GetReferredAccountId(CancellationToken cancellationToken);
    }
}
