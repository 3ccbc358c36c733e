// Stand-in for the Realm .NET SDK: the exceptions the store raises.
using System;

namespace Realms.Exceptions
{
    public class RealmException : Exception
    {
        public RealmException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    /// <summary>Add(obj, update: false) met an object with the same primary key.</summary>
    public class RealmDuplicatePrimaryKeyValueException : RealmException
    {
        public RealmDuplicatePrimaryKeyValueException(string message) : base(message)
        {
        }
    }

    /// <summary>A change was attempted outside a write transaction, or a write began inside one.</summary>
    public class RealmInvalidTransactionException : RealmException
    {
        public RealmInvalidTransactionException(string message) : base(message)
        {
        }
    }

    /// <summary>The store file could not be read.</summary>
    public class RealmFileAccessErrorException : RealmException
    {
        public RealmFileAccessErrorException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
