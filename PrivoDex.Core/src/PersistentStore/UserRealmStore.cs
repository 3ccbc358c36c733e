/*
 * Maps User values to and from UserEntity rows so the shared store base can persist users in
 * Realm. All twelve entity properties are copied both ways, with the user and account Guids kept
 * as strings, so a saved user restores with the same field values.
 */
using System;
using PrivoDex.Core.Models.ValueObjects;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class UserEntity : RealmObject, IIdentifiableRealmObject
    {
        [PrimaryKey, Preserve] public string Id { get; set; }

        [Preserve] public string AccountId { get; set; }

        [Preserve] public string Name { get; set; }

        [Preserve] public string Description { get; set; }

        [Preserve] public string ProfilePictureUrl { get; set; }

        [Preserve] public int PostCount { get; set; }

        [Preserve] public int FollowerCount { get; set; }

        [Preserve] public int FollowingCount { get; set; }

        [Preserve] public bool IsFollowedByMe { get; set; }

        [Preserve] public bool IsDeleted { get; set; }

        [Preserve] public bool IsLoyaltyCardStaff { get; set; }
        
        [Preserve] public bool IsAdmin { get; set; }

        /// <summary>
        /// Realm needs a public parameterless constructor to build entities on read; Preserve keeps
        /// it and the properties from being stripped by the linker.
        /// </summary>
        [Preserve]
        public UserEntity()
        {
        }
    }

    public class UserRealmStore : PersistentStoreBase<User, UserEntity>
    {
        protected override bool CreateEntity(Realm realm, User item, bool update)
        {
            var entity = new UserEntity();
            entity.Id = item.Id.ToString();
            // Stored as the Guid's string form so Translate can parse it back with new Guid.
            entity.AccountId = item.AccountId.ToString();
            entity.Name = item.Name;
            entity.Description = item.Description;
            entity.ProfilePictureUrl = item.ProfilePictureUrl;
            entity.IsFollowedByMe = item.IsFollowedByMe;
            entity.IsDeleted = item.IsDeleted;
            entity.IsLoyaltyCardStaff = item.IsLoyaltyCardStaff;
            entity.FollowerCount = item.FollowerCount;
            entity.FollowingCount = item.FollowingCount;
            entity.PostCount = item.PostCount;
            entity.IsAdmin = item.IsAdmin;

            realm.Add(entity, update);
            return true;
        }

        protected override User Translate(UserEntity entity)
        {
            // new Guid throws on a null or malformed string, so a bad row faults Restore and, in
            // RestoreAll, is logged and ends the scan early.
            var user = new User(new Guid(entity.Id), new Guid(entity.AccountId))
            {
                Name = entity.Name,
                Description = entity.Description,
                ProfilePictureUrl = entity.ProfilePictureUrl,
                IsFollowedByMe = entity.IsFollowedByMe,
                IsDeleted = entity.IsDeleted,
                IsLoyaltyCardStaff = entity.IsLoyaltyCardStaff,
                FollowerCount = entity.FollowerCount,
                FollowingCount = entity.FollowingCount,
                PostCount = entity.PostCount,
                IsAdmin = entity.IsAdmin
            };

            return user;
        }
    }
}
