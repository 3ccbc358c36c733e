/*
 * Declares a contract exposing a content library id and name, plus an event for scope changes.
 */
using System;

namespace PrivoDex.Core.Utilities
{
    public interface IAppContentScopeConstraint
    {
        event EventHandler ContentScopeChanged;
        Guid ContentLibraryId
        { get; }
        String ContentLibraryName
        { get; }
    }
}
