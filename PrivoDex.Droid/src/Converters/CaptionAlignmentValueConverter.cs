/*
 * Maps a caption alignment string to Android horizontal gravity for MvvmCross bindings.
 */
using System;
using System.Globalization;

using Android.Views;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    public class CaptionAlignmentValueConverter : MvxValueConverter<string, GravityFlags>
    {
        protected override GravityFlags Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching ignores case, so "Right" gives Right. Any value other than center or right,
            // including empty, falls back to Left.
            var align = value.ToLower();
            if (align == "center")
            {
                return GravityFlags.CenterHorizontal;
            }
            else if (align == "right")
            {
                return GravityFlags.Right;
            }
            else
            {
                return GravityFlags.Left;
            }
            
        }
    }
}
