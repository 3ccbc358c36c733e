/*
 * Creates a toolbar bound to a given editor, without naming the toolbar type.
 */
namespace PrivoDex.Core.ApiLib.Controls
{
    public interface IQuilljsToolbarBuilder
    {
        IQuilljsToolbar Create(IQuilljsEditor quilljsEditor);
    }
}
