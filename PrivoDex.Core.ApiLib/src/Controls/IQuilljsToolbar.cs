/*
 * A toolbar pairs an editor with its items, and the generic builder creates a toolbar bound to a
 * given editor.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.ApiLib.Controls
{
    public interface IQuilljsToolbar
    {
        IQuilljsEditor QuilljsEditor { get; }

        IEnumerable<IQuilljsToolbarItem> ToolbarItems { get; }
    }
    /// <summary>
    /// Out variance lets a builder of a derived toolbar type be used where a builder of a base
    /// toolbar type is expected.
    /// </summary>
    public interface IQuilljsToolbarBuilder<out TToolbar> : IQuilljsToolbarBuilder
        where TToolbar : IQuilljsToolbar
    {
        TToolbar Create(IQuilljsEditor quilljsEditor);
    }
}
