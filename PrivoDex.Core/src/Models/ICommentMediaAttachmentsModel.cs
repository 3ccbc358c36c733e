/*
 * A store contract for comment media attachments in a synchronized observable collection: bulk
 * add, lookup of the attachments for a comment, bulk removal and reset.
 */
using System.Collections.Generic;

using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    public interface ICommentMediaAttachmentsModel
    {
        ISynchronizedObservableCollection<CommentMediaAttachment> Attachments { get; }

        IEnumerable<CommentMediaAttachment> AddAttachments(IEnumerable<CommentMediaAttachment> attachments);

        IEnumerable<CommentMediaAttachment> GetCommentMediaAttachments(Comment comment);

        void RemoveAttachments(IEnumerable<CommentMediaAttachment> attachments);

        void Reset();
    }
}
