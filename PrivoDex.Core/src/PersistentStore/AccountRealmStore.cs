/*
 * Converts accounts to and from Realm entities for the generic store base. The Guid Id is stored
 * as its string form, which is the entity's primary key. The two colors are written as hex strings
 * by ToHexString and rebuilt by Xamarin.Essentials' ColorConverters.FromHex, so both ends must use
 * the same hex format for a color to round-trip.
 */
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using Realms;
using System;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// Accountクラス永続化
    /// </summary>
    public class AccountRealmStore : PersistentStoreBase<IAccount, AccountEntity>
    {
        /// <summary>
        /// リアルムモデル作成処理
        /// </summary>
        /// <param name="realm">リアルムObj</param>
        /// <param name="item">登録するObject</param>
        /// <param name="update">true: 更新/ false: 作成</param>
        protected override bool CreateEntity(Realm realm, IAccount item, bool update)
        {
                // Every domain field is copied one to one; only Id and the two colors change type
                // on the way in.
                var entity = new AccountEntity { Id = item.Id.ToString(),
                    Name = item.Name,
                    Description = item.Description,
                    IconUrl = item.IconUrl,
                    PrimaryColorHex = item.PrimaryColor.ToHexString(),
                    PrimaryContrastColorHex = item.PrimaryContrastColor.ToHexString(),
                    IsHomeAccount = item.IsHomeAccount,
                    SubDomain = item.SubDomain
                };
                // When update is true, an account whose Id is already stored overwrites that row.
                realm.Add(entity, update);
                return true;
        }

        /// <summary>
        /// RealmObjectからPOJOへ変換
        /// </summary>
        /// <param name="entity">変換するAccountEntity</param>
        protected override IAccount Translate(AccountEntity entity)
        {
                // This reverses CreateEntity: new Guid fails on an Id that is not a Guid string,
                // and the colors are only as exact as the stored hex allows.
                var account = new Account(new Guid(entity.Id))
                {
                    Name = entity.Name,
                    Description = entity.Description,
                    IconUrl = entity.IconUrl,
                    PrimaryColor = Xamarin.Essentials.ColorConverters.FromHex(entity.PrimaryColorHex),
                    PrimaryContrastColor = Xamarin.Essentials.ColorConverters.FromHex(entity.PrimaryContrastColorHex),
                    IsHomeAccount = entity.IsHomeAccount,
                    SubDomain = entity.SubDomain
                };
                return account;
        }
    }
}
