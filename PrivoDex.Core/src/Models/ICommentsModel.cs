/*
 * A contract only: the collection holds the comments, and the other members add or replace,
 * remove, look up or clear them.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    // The comments of the feed items in the current content scope.
    public interface ICommentsModel
    {
        ISynchronizedObservableCollection<Comment> Comments { get; }

        bool UpsertComment(Comment comment);

        IEnumerable<Comment> UpsertComments(IEnumerable<Comment> comments);

        void RemoveComment(Comment comment);

        void RemoveComments(IEnumerable<Comment> comments);

        IEnumerable<Comment> GetItemComments(ChannelFeedItem item);

        Comment GetComment(Guid commentId);

        void Reset();
    }
}
