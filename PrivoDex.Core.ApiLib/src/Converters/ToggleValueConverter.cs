/*
 * MvvmCross binding converter that turns a bool into one of two values fixed at construction.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace PrivoDex.Core.ApiLib.Converters
{
    public class ToggleValueConverter<T> : MvxValueConverter<bool, T>
    {
        private readonly T _valueWhenTrue;
        private readonly T _valueWhenFalse;

        public ToggleValueConverter(T valueWhenTrue, T valueWhenFalse)
        {
            _valueWhenTrue = valueWhenTrue;
            _valueWhenFalse = valueWhenFalse;
        }

        /// <summary>
        /// For example, new ToggleValueConverter&lt;string&gt;("On", "Off") converts true to On and
        /// false to Off; parameter and culture are ignored.
        /// </summary>
        protected override T Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? _valueWhenTrue : _valueWhenFalse;
        }
    }
}
