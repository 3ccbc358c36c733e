using System;
using System.Collections.Generic;

namespace PrivoDex.Core.Models.ValueObjects
{
    // An item of a feed; items are equal when their ids are.
    public interface IFeedItem : IIdentifiableObject, IEqualityComparer<IFeedItem>
    {
        DateTime UpdatedDate { get; }
    }
}
