/*
 * Declares loading and saving an account's remote config DTO, keyed by the account's Guid.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.PersistentStore
{
    public interface IAccountRemoteConfigDataStore
    {
        Task<AppRemoteConfigDTO> GetRemoteConfig(Guid accountId);

        Task SaveRemoteConfig(Guid accoutId, AppRemoteConfigDTO dto);
    }
}
