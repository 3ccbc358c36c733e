/*
 * Immutable menu entry tying an icon resource and a title to the command it carries.
 */
using System.Windows.Input;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class MoreMenuItem : IMoreMenuItem
    {
        public MoreMenuItem(string iconResource, string title, ICommand command)
        {
            IconResource = iconResource;
            Title = title;
            Command = command;
        }

        public string IconResource { get; }

        public string Title { get; }

        public ICommand Command { get; }
    }
}
