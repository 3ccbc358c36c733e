using System;
using System.Globalization;

using PrivoDex.Core.ApiLib.Localization;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    /// <summary>
    /// Turns an author name into its byline, e.g. "by Anna"; a missing name gives an empty text.
    /// </summary>
    public class ByAuthorValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrWhiteSpace(value) ? string.Empty : LocalizationResources.ByAuthorLabel + " " + value;
        }
    }
}
