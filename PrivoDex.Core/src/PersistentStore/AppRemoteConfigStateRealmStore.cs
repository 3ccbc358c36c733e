/*
 * Persists the app-wide remote config state through the state-data base under the fixed name
 * "AppRemoteConfig". The config DTO is kept as Newtonsoft JSON and the timestamp in local time.
 * TranslateBack and Translate mirror each other, and CreateDefaultState supplies an empty value.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using Newtonsoft.Json;
using System;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// リモートコンフィグ情報データクラスのLocalDB永続化クラス
    /// </summary>
    class AppRemoteConfigStateRealmStore : StateDataRealmStoreBase<IAppRemoteConfigState, AppRemoteConfigStateEntity>
    {
        public AppRemoteConfigStateRealmStore(ILogManager logManager)
            : base("AppRemoteConfig", logManager)
        {
        }

        /// <summary>
        /// The JSON is read back into the DTO. A null JSON string makes DeserializeObject throw
        /// ArgumentNullException, while the text "null" yields a null DTO.
        /// </summary>
        protected override IAppRemoteConfigState TranslateBack(AppRemoteConfigStateEntity entity)
        {
            return new AppRemoteConfigStateValue
            {
                LastUpdated = entity.LastUpdated.ToUniversalTime().DateTime,
                AppRemoteConfig = JsonConvert.DeserializeObject<AppRemoteConfigDTO>(entity.AppRemoteConfigJson)
            };
        }

        /// <summary>
        /// DateTime.ToLocalTime treats Kind Unspecified as UTC, so the Unspecified value that
        /// TranslateBack produces converts back to the same instant.
        /// </summary>
        protected override AppRemoteConfigStateEntity Translate(IAppRemoteConfigState item)
        {
            return new AppRemoteConfigStateEntity
            {
                LastUpdated = item.LastUpdated.ToLocalTime(),
                AppRemoteConfigJson = JsonConvert.SerializeObject(item.AppRemoteConfig),
            };
        }

        /// <summary>
        /// AppRemoteConfig stays null and LastUpdated is DateTime.MinValue.
        /// </summary>
        protected override IAppRemoteConfigState CreateDefaultState()
        {
            return new AppRemoteConfigStateValue();
        }
    }
}
