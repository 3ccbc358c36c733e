/*
 * Converts CommentMediaAttachment values to and from Realm rows for the base store. A save first
 * finds the parent comment in the same Realm and links the attachment to it. If that comment is
 * absent, the save is refused, so comments must be stored before their attachments.
 */
using System;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Managers;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class CommentMediaAttachmentRealmStore : PersistentStoreBase<CommentMediaAttachment, CommentMediaAttachmentEntity>
    {
        /// <summary>
        /// Resolved once, when the type is first used, so ILogManager must already be registered
        /// with the MvvmCross container.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        protected override bool CreateEntity(Realm realm, CommentMediaAttachment item, bool update)
        {
            CommentEntity commentEntity;
            try
            {
                var parentCommentIdStr = item.CommentId.ToString();
                commentEntity = realm.Find<CommentEntity>(parentCommentIdStr);
                if (commentEntity == null)
                {
                    Logger.Debug("CommentEntity could not be found");
                    return false;
                }
            }
            catch 
            {
                Logger.Debug("CommentEntity could not be found");
                return false;
            }

            var persistentEntity = new CommentMediaAttachmentEntity
            {
                Id = item.Id.ToString(),
                AccountId = item.AccountId.ToString(),
                Comment = commentEntity,
                MediaType = item.MediaType.ToString(),
                ThumbnailUrl = item.ThumbnailUrl,
                SourceUrl = item.SourceUrl
            };

            // With update true, Realm replaces the row holding the same primary key; with false,
            // an existing key makes Add throw.
            realm.Add(persistentEntity, update);

            return true;
        }

        protected override CommentMediaAttachment Translate(CommentMediaAttachmentEntity entity)
        {
            // MediaType comes back through Enum.Parse of the name that CreateEntity wrote with
            // ToString. The comment id is read from the linked CommentEntity.
            return new CommentMediaAttachment( new Guid(entity.Id),
                string.IsNullOrEmpty(entity.AccountId) ? new Guid() : new Guid(entity.AccountId),
                (MediaAttachmentType)Enum.Parse(typeof(MediaAttachmentType), entity.MediaType),
                entity.ThumbnailUrl,
                entity.SourceUrl,
                new Guid(entity.Comment.Id)
                );
        }
    }
}
