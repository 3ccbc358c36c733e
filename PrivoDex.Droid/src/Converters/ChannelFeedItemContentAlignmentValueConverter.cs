/*
 * Converts the feed item content alignment enum into Android gravity flags for MvvmCross bindings.
 */
using System;
using System.Globalization;

using Android.Views;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Converters;

namespace PrivoDex.Droid.Converters
{
    public class ChannelFeedItemContentAlignmentValueConverter : MvxValueConverter<ChannelFeedItemContentAligment, GravityFlags>
    {
        protected override GravityFlags Convert(ChannelFeedItemContentAligment value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ChannelFeedItemContentAligment.Center:
                    return GravityFlags.CenterHorizontal;

                case ChannelFeedItemContentAligment.Left:
                    return GravityFlags.Left;

                case ChannelFeedItemContentAligment.Right:
                    return GravityFlags.Right;

                // Values other than Center, Left and Right get Start combined with Top. The
                // caption converter differs here and falls back to plain Left.
                default:
                    return GravityFlags.Start | GravityFlags.Top;
            }
        }
    }
}
