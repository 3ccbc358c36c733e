/*
 * Maps Comment values to Realm CommentEntity rows and back. A reply is stored as a link to its
 * parent row, found by the parent's id in the same Realm. Translate turns that link back into an
 * id, using an empty Guid when there is no parent.
 */
using System;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class CommentRealmStore : PersistentStoreBase<Comment, CommentEntity>
    {
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        protected override bool CreateEntity(Realm realm, Comment item, bool update)
        {
            CommentEntity commentEntity;
            try
            {
                var parentCommentIdStr = item.ParentCommentId.ToString();
                // Realm's Find yields null when no row has this key, so a comment whose parent is
                // not stored is saved as top-level rather than refused.
                commentEntity = realm.Find<CommentEntity>(parentCommentIdStr);
            }
            catch
            {
                // An exception during the lookup, unlike a missing parent, aborts the save with
                // false.
                Logger.Debug("CommentEntity could not be found");
                return false;
            }

            // PostedAt is written as local time and read back in Translate as a UTC DateTime. For
            // example, a UTC value of 12:00Z is held as that instant at the local offset, and
            // Translate returns 12:00 with Kind Utc.
            var persistentEntity = new CommentEntity
            {
                Id = item.Id.ToString(),
                AccountId = item.AccountId.ToString(),
                ChannelFeedItemId = item.ChannelFeedItemId.ToString(),
                ParentComment = commentEntity,
                CommentText = item.CommentText,
                PostedAt = item.PostedAt.ToLocalTime(),
                AuthorId = item.AuthorId.ToString(),
                AuthorFullName = item.AuthorFullName,
                AuthorAvatarUrl = item.AuthorAvatarUrl
            };

            realm.Add(persistentEntity, update);

            return true;
        }

        protected override Comment Translate(CommentEntity entity)
        {
            var comment = new Comment
            {
                Id = new Guid(entity.Id),
                AccountId = string.IsNullOrEmpty(entity.AccountId) ? new Guid() : new Guid(entity.AccountId),
                ChannelFeedItemId = new Guid(entity.ChannelFeedItemId),
                ParentCommentId = entity.ParentComment == null ? new Guid() : new Guid(entity.ParentComment.Id),
                CommentText = entity.CommentText,
                PostedAt = entity.PostedAt.UtcDateTime,
                AuthorId = string.IsNullOrEmpty(entity.AuthorId) ? new Guid() : new Guid(entity.AuthorId),
                AuthorFullName = entity.AuthorFullName,
                AuthorAvatarUrl = entity.AuthorAvatarUrl
            };

            return comment;
        }
    }
}
