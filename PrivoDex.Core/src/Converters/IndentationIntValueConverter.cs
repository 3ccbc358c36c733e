using System;
using System.Globalization;

using MvvmCross.Converters;

namespace PrivoDex.Core.Converters
{
    /// <summary>
    /// Turns a nesting level into an indentation: level 0 gives the first value, level 1 the
    /// second, and each deeper level adds the difference between them once more.
    /// </summary>
    public class IndentationIntValueConverter : MvxValueConverter<int, int>
    {
        private readonly int _rootIndentation;
        private readonly int _firstLevelIndentation;

        public IndentationIntValueConverter(int rootIndentation, int firstLevelIndentation)
        {
            _rootIndentation = rootIndentation;
            _firstLevelIndentation = firstLevelIndentation;
        }

        protected override int Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return _rootIndentation + Math.Max(0, value) * (_firstLevelIndentation - _rootIndentation);
        }
    }
}
