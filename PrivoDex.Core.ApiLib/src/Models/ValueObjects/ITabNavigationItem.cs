/*
 * One tab: its icon file, its title, the view model type it shows, and whether it opens modally.
 */
using System;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface ITabNavigationItem
    {
        string ImageFile { get; }

        string Title { get; }

        Type ViewModelType { get; }

        bool IsModal { get; }
    }
}
