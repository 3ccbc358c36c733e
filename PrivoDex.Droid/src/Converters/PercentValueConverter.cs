/*
 * Appends a percent sign with no rounding or clamping, so -5 gives "-5%" and 150 gives "150%".
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    /// <summary>
    /// Shows a whole percentage, e.g. 40 as "40%".
    /// </summary>
    public class PercentValueConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return $"{value}%";
        }
    }
}
