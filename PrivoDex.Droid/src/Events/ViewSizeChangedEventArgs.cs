/*
 * Event data holding a view's new size and its previous size, both fixed at construction.
 */
using System;

using Android.Util;

namespace PrivoDex.Droid.Events
{
    public class ViewSizeChangedEventArgs : EventArgs
    {
        public ViewSizeChangedEventArgs(Size size, Size oldSize)
        {
            Size = size;
            OldSize = oldSize;
        }

        public Size Size { get; }

        public Size OldSize { get; }
    }
}
