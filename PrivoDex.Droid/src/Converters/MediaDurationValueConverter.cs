using System;
using System.Globalization;

using PrivoDex.Core.Utilities;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    /// <summary>
    /// Shows a media length in milliseconds as a short text, e.g. "1h 2m".
    /// </summary>
    public class MediaDurationValueConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return MediaDurationFormatUtility.FormatDurationAsFriendlyString(value);
        }
    }
}
