using System;
using System.Collections.Generic;
using System.Globalization;

using MvvmCross.Converters;

namespace PrivoDex.Core.Converters
{
    /// <summary>
    /// Passes a value through, or gives the value fixed at construction when the value is missing
    /// (null, the type's default, or an empty string), e.g. a placeholder image path for a missing
    /// image URL.
    /// </summary>
    public class DefaultValueConverter<T> : MvxValueConverter<T, T>
    {
        private readonly T _defaultValue;

        public DefaultValueConverter(T defaultValue)
        {
            _defaultValue = defaultValue;
        }

        protected override T Convert(T value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                return string.IsNullOrEmpty(text) ? _defaultValue : value;
            }

            return EqualityComparer<T>.Default.Equals(value, default(T)) ? _defaultValue : value;
        }
    }
}
