/*
 * Immutable description of a navigation tab: its image file, title, the view model type it shows,
 * and whether it opens modally, which is false unless requested.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class TabNavigationItem : ITabNavigationItem
    {
        public TabNavigationItem(string imageFile, string title, Type viewModelType, bool isModal = false)
        {
            ImageFile = imageFile;
            Title = title;
            ViewModelType = viewModelType;
            IsModal = isModal;
        }

        public string ImageFile { get; }

        public string Title { get; }

        public bool IsModal { get; }

        public Type ViewModelType { get; }
    }
}
