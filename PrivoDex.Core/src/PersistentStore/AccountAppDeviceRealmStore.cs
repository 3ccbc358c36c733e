/*
 * Converts account-to-app-device records between the domain interface and its Realm entity for the
 * generic store base. CreateEntity turns the Guid fields into strings and the timestamp into local
 * time before adding the row. Translate parses the strings back into Guids and returns the
 * timestamp as a UTC DateTime.
 */
using System;			
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// AccountAppDeviceクラス永続化
    /// </summary>
    public class AccountAppDeviceRealmStore : PersistentStoreBase<IAccountAppDevice, AccountAppDeviceEntity>
    {
        /// <summary>
        /// リアルムモデル作成処理
        /// </summary>
        /// <param name="realm">リアルムObj</param>
        /// <param name="item">登録するObject</param>
        /// <param name="update">true: 更新/ false: 作成</param>
        protected override bool CreateEntity(Realms.Realm realm, IAccountAppDevice item, bool update)
        {
            // Id and AccountId both hold the account Guid, and AccountId is the entity's primary
            // key, so each account has at most one device row.
            var entity = new AccountAppDeviceEntity 
            { 
                Id = item.AccountId.ToString(), 
                AccountId = item.AccountId.ToString(), 
                AppDeviceId = item.AppDeviceId.ToString(), 
                LastUpdated = item.LastUpdated.ToLocalTime() 
            };
            // With update true, a row with the same AccountId is replaced rather than added again.
            realm.Add(entity, update);
            return true;
        }

        /// <summary>
        /// RealmObjectからPOJOへ変換
        /// </summary>
        /// <param name="entity">変換するAccountAppDeviceEntity</param>
        protected override IAccountAppDevice Translate(AccountAppDeviceEntity entity)
        {
            // new Guid throws if a stored string is not in Guid format; UtcDateTime returns the
            // same instant with Kind Utc, whatever offset it was saved with.
            var deviceRegistration = new AccountAppDevice(new Guid(entity.AccountId))
            { 
                AppDeviceId = new Guid(entity.AppDeviceId), 
                LastUpdated = entity.LastUpdated.UtcDateTime 
            };
            return deviceRegistration;
        }
    }
}
