/*
 * Wraps a persistent store of per-account remote config values, so that callers deal only in
 * account Guids and config DTOs. GetRemoteConfig restores the value by account id and unwraps its
 * DTO. SaveRemoteConfig wraps the DTO in an AccountRemoteConfig keyed by that id and passes it to
 * the store's Save. Nothing is cached here, so every call reaches the store.
 */
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// アカウント別のリモートコンフィグデータストア
    /// </summary>
    public class AccountRemoteConfigDataStore : IAccountRemoteConfigDataStore
    {
        /// <summary>
        /// Both methods go through this injected store.
        /// </summary>
        private readonly IPersistentStore<IAccountRemoteConfig> _persistentStore;     

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="persistentStore">アカウント情報が保存されているストア情報</param>
        public AccountRemoteConfigDataStore(
            IPersistentStore<IAccountRemoteConfig> persistentStore)
        {
            _persistentStore = persistentStore;
        }

        /// <summary>
        /// アカウントIDを元にリモートコンフィグ情報をロードします
        /// </summary>
        /// <param name="accountId">アカウントId</param>
        /// <returns>アカウント情報</returns>
        public async Task<AppRemoteConfigDTO> GetRemoteConfig(Guid accountId)
        {
            var accountRemoteConfig = await _persistentStore.Restore(accountId);                      
            // When Restore returns null, null is passed on instead of a default DTO, so callers
            // must check the result.
            if (accountRemoteConfig == null)
            {
                return null;
            }

            return accountRemoteConfig.RemoteConfig;
        }

        /// <summary>
        /// アカウントのリモートコンフィグ情報を保存する
        /// </summary>
        /// <param name="accoutId">アカウントId</param>
        /// <param name="dto">リモートコンフィグ情報</param>
        /// <returns>アカウント情報</returns>
        public Task SaveRemoteConfig(Guid accoutId, AppRemoteConfigDTO dto)
        {
            // The account id becomes the value's identity, and only the DTO is attached to it.
            var value = new AccountRemoteConfig(accoutId)
            {
                RemoteConfig = dto
            };
            return _persistentStore.Save(value);
        }
    }
}
