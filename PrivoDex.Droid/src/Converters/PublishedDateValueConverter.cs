using System;
using System.Globalization;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    /// <summary>
    /// Shows a publish time as a date in the user's culture, e.g. "5 Mar 2024"; the time of day is
    /// shown instead for a time of today.
    /// </summary>
    public class PublishedDateValueConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            // Server times arrive as UTC; stored ones are already local.
            value = value.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value;
            return value.Date == DateTime.Today ? value.ToString("t", culture) : value.ToString("d MMM yyyy", culture);
        }
    }
}
