// Stand-in for MvvmCross.Binding.Extensions value coercion (MakeSafeValue): turns a bound value
// into a value assignable to the target type (strings, enums, numbers, nullables, defaults).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;

namespace MvvmCross.Binding.Extensions
{
    public static class MvxTypeExtensions
    {
        static readonly ConcurrentDictionary<(Type, string), PropertyInfo> Properties = new ConcurrentDictionary<(Type, string), PropertyInfo>();

        /// <summary>The most derived public instance property of that name (hidden ones lose), else an interface's.</summary>
        public static PropertyInfo FindProperty(this Type type, string name)
            => Properties.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null; t = t.BaseType)
                {
                    var property = t.GetProperty(key.Item2, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (property != null && property.GetIndexParameters().Length == 0) return property;
                }
                foreach (var iface in key.Item1.GetInterfaces())
                {
                    var property = iface.GetProperty(key.Item2);
                    if (property != null && property.GetIndexParameters().Length == 0) return property;
                }
                return null;
            });

        public static object CreateDefault(this Type type)
            => type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;

        public static object MakeSafeValue(this Type targetType, object value)
        {
            if (targetType == null || targetType == typeof(object)) return value;
            if (value == null) return targetType.CreateDefault();
            if (targetType.IsInstanceOfType(value)) return value;

            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return Convert.ToString(value, CultureInfo.CurrentCulture);
            try
            {
                if (type.IsEnum)
                {
                    if (value is string text) return Enum.Parse(type, text, true);
                    return Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
                }
                if (type == typeof(Guid) && value is string guid) return Guid.Parse(guid);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                    return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return targetType.CreateDefault();
            }
            return targetType.CreateDefault();
        }
    }
}
