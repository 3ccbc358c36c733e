/*
 * Converts a bound string to plain text for display by stripping HTML tags through
 * HtmlParsingUtils; a null input comes back unchanged as null.
 */
using System;
using System.Globalization;

using PrivoDex.Core.Utilities;

using MvvmCross.Converters;

namespace PrivoDex.Controls.Converters
{
    public class HtmlToPlainValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return value;
            }

            return HtmlParsingUtils.StripHtmlTags(value);
        }
    }
}
