/*
 * Stores per-account remote config in Realm. The DTO is serialized to JSON with Newtonsoft on
 * write and deserialized on read, keyed by the account Guid's string form.
 */
using PrivoDex.Core.Models.ValueObjects;
using Newtonsoft.Json;
using Realms;
using System;

namespace PrivoDex.Core.PersistentStore
{
    public class AccountRemoteConfigRealmStore : PersistentStoreBase<IAccountRemoteConfig, AccountRemoteConfigEntity>
    {
        protected override bool CreateEntity(Realm realm, IAccountRemoteConfig item, bool update)
        {
                // A null RemoteConfig serializes to the JSON text "null", which Translate reads
                // back as a null DTO.
                var account = new AccountRemoteConfigEntity
                {
                    Id = item.Id.ToString(),
                    JsonString = JsonConvert.SerializeObject(item.RemoteConfig)
                };
                realm.Add(account, update);
                return true;
        }

        protected override IAccountRemoteConfig Translate(AccountRemoteConfigEntity entity)
        {
            // new Guid throws if Id is not a Guid string.
            var value = new AccountRemoteConfig(new Guid(entity.Id))
            {
                RemoteConfig = JsonConvert.DeserializeObject<Models.DataTransferObjects.AppRemoteConfigDTO>(entity.JsonString)
            };
            return value;
        }
    }
}
