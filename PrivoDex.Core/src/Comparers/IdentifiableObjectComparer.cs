/*
 * Equates identifiable objects purely by Id, ignoring every other field. It also hashes by Id, so
 * equality and hashing stay consistent.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    public class IdentifiableObjectComparer<TIdentifiableObject> : IEqualityComparer<TIdentifiableObject>
        where TIdentifiableObject : IIdentifiableObject
    {
        /// <summary>
        /// Both methods are virtual, so subclasses can replace the identity rule.
        /// </summary>
        public virtual bool Equals(TIdentifiableObject x, TIdentifiableObject y)
        {
            return x.Id.Equals(y.Id);
        }

        public virtual int GetHashCode(TIdentifiableObject obj)
        {
            return obj.Id.GetHashCode();
        }
    }

    /// <summary>
    /// Non-generic form fixed to IIdentifiableObject, for callers that need no more specific type.
    /// </summary>
    public class IdentifiableObjectComparer : IdentifiableObjectComparer<IIdentifiableObject>
    {
    }
}
