/*
 * An entry of a more menu, with an icon resource, a title and the command to run.
 */
using System.Windows.Input;

namespace PrivoDex.Core.Models.ValueObjects
{
    public interface IMoreMenuItem
    {
        string IconResource { get; }

        string Title { get; }

        ICommand Command { get; }
    }
}
