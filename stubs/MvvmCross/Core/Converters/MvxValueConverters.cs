// Stand-in for MvvmCross.Converters: IMvxValueConverter, MvxValueConverter bases,
// MvxBindingConstant and the named converter registry (IMvxValueConverterRegistry/Lookup).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Converters
{
    public static class MvxBindingConstant
    {
        public static readonly object DoNothing = new object();
        public static readonly object UnsetValue = new object();
    }

    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>Typed converter: values not convertible to TFrom (e.g. null for a value type) give UnsetValue.</summary>
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        /// <summary>
        /// MvvmCross's MvxValueConverter casts the value straight to TFrom inside a try/catch and
        /// returns UnsetValue for any exception, including one thrown by the typed Convert or by
        /// its NotImplementedException default. This stub differs in two ways: it first coerces the
        /// value through MakeSafeValue, and it lets exceptions from the typed Convert and
        /// ConvertBack propagate to the caller.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => TryCast<TFrom>(value, out var from) ? Convert(from, targetType, parameter, culture) : MvxBindingConstant.UnsetValue;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => TryCast<TTo>(value, out var to) ? ConvertBack(to, targetType, parameter, culture) : MvxBindingConstant.UnsetValue;

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        static bool TryCast<T>(object value, out T result)
        {
            if (value is T typed) { result = typed; return true; }
            result = default;
            if (value == null) return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            try
            {
                result = (T)typeof(T).MakeSafeValue(value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string converterName);
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry, IMvxValueConverterLookup
    {
        readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (_converters) _converters[name] = converter;
        }

        public IMvxValueConverter Find(string converterName)
        {
            if (string.IsNullOrEmpty(converterName)) return null;
            lock (_converters) return _converters.TryGetValue(converterName, out var converter) ? converter : null;
        }

        /// <summary>
        /// Registers every public concrete converter with a parameterless constructor found in the
        /// assemblies, named after its class without the "ValueConverter"/"Converter" suffix.
        /// </summary>
        public void Fill(IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(SafeGetTypes))
            {
                if (!type.IsClass || type.IsAbstract || !type.IsPublic || type.ContainsGenericParameters
                    || !typeof(IMvxValueConverter).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                var name = type.Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                {
                    if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                    {
                        name = name.Substring(0, name.Length - suffix.Length);
                        break;
                    }
                }
                AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }

        static IEnumerable<Type> SafeGetTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
