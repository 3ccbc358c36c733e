using System;
using System.Globalization;

using PrivoDex.Core.ApiLib.Localization;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    /// <summary>
    /// Shows the recent active users (count, percent change, tendency, days) as the count and its
    /// change, e.g. "5 Up 25%"; a zero tendency reads "5 No change".
    /// </summary>
    public class RecentActiveUsersSubtitleValueConverter : MvxValueConverter<Tuple<int, int, int, int>, string>
    {
        protected override string Convert(Tuple<int, int, int, int> value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.Item3 == 0)
            {
                return $"{value.Item1} {LocalizationResources.RecentActiveUsersSameSubtitle}";
            }

            var tendency = value.Item3 > 0 ? LocalizationResources.RecentActiveUsersUpSubtitle : LocalizationResources.RecentActiveUsersDownSubtitle;
            return $"{value.Item1} {tendency} {Math.Abs(value.Item2)}%";
        }
    }
}
