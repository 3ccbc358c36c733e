using System;
using System.Globalization;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Converters;

namespace PrivoDex.Core.Converters
{
    /// <summary>
    /// True when the current user may publish to the channel; a null channel gives false.
    /// </summary>
    public class ChannelUserCanPublishValueConverter : MvxValueConverter<Channel, bool>
    {
        protected override bool Convert(Channel value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.UserCanPublish ?? false;
        }
    }
}
