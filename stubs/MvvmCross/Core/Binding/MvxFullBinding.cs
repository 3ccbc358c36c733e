// Stand-in for the MvvmCross binding engine core: source property paths observed through
// INotifyPropertyChanged, the full binding (source -> converter -> target, and back for two-way),
// the binder (IMvxBinder), default binding names (IMvxBindingNameLookup/Registry) and the
// service lookups the engine uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using MvvmCross.Base;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Extensions;
using MvvmCross.Converters;
using MvvmCross.Logging;

namespace MvvmCross.Binding
{
    /// <summary>Registered binding services, or working defaults when no setup registered them.</summary>
    public static class MvxBindingServices
    {
        static readonly MvxTargetBindingFactoryRegistry DefaultTargets = new MvxTargetBindingFactoryRegistry();
        static readonly MvxValueConverterRegistry DefaultConverters = new MvxValueConverterRegistry();
        static readonly MvxBindingNameRegistry DefaultNames = new MvxBindingNameRegistry();
        static readonly MvxBinder DefaultBinder = new MvxBinder();

        public static IMvxTargetBindingFactory TargetBindingFactory
            => Mvx.IoCProvider.TryResolve<IMvxTargetBindingFactory>(out var f) ? f
                : Mvx.IoCProvider.TryResolve<IMvxTargetBindingFactoryRegistry>(out var r) ? r : DefaultTargets;

        public static IMvxValueConverterLookup ValueConverterLookup
            => Mvx.IoCProvider.TryResolve<IMvxValueConverterLookup>(out var l) ? l : DefaultConverters;

        public static IMvxBindingNameLookup BindingNameLookup
            => Mvx.IoCProvider.TryResolve<IMvxBindingNameLookup>(out var l) ? l : DefaultNames;

        public static IMvxBinder Binder
            => Mvx.IoCProvider.TryResolve<IMvxBinder>(out var b) ? b : DefaultBinder;

        internal static IMvxLog Log => MvxLogHost.GetLog("MvxBind");
    }
}

namespace MvvmCross.Binding.Binders
{
    public interface IMvxBindingNameLookup
    {
        string DefaultFor(Type type);
    }

    public interface IMvxBindingNameRegistry
    {
        void AddOrOverwrite(Type type, string name);
    }

    public class MvxBindingNameRegistry : IMvxBindingNameLookup, IMvxBindingNameRegistry
    {
        readonly Dictionary<Type, string> _names = new Dictionary<Type, string>();

        public void AddOrOverwrite(Type type, string name)
        {
            lock (_names) _names[type] = name;
        }

        public string DefaultFor(Type type)
        {
            lock (_names)
            {
                for (var t = type; t != null; t = t.BaseType)
                    if (_names.TryGetValue(t, out var name)) return name;
                foreach (var iface in type.GetInterfaces())
                    if (_names.TryGetValue(iface, out var name)) return name;
            }
            return null;
        }
    }

    public interface IMvxBinder
    {
        IMvxUpdateableBinding BindSingle(object source, object target, MvxBindingDescription description);
        IEnumerable<IMvxUpdateableBinding> Bind(object source, object target, IEnumerable<MvxBindingDescription> descriptions);
        IEnumerable<IMvxUpdateableBinding> Bind(object source, object target, string bindingText);
    }

    public class MvxBinder : IMvxBinder
    {
        public virtual IMvxUpdateableBinding BindSingle(object source, object target, MvxBindingDescription description)
            => new MvxFullBinding(target, description, source);

        public IEnumerable<IMvxUpdateableBinding> Bind(object source, object target, IEnumerable<MvxBindingDescription> descriptions)
            => descriptions.Select(d => BindSingle(source, target, d)).ToList();

        public IEnumerable<IMvxUpdateableBinding> Bind(object source, object target, string bindingText)
            => Bind(source, target, MvxBindingDescriptionParser.Parse(bindingText));
    }
}

namespace MvvmCross.Binding.Bindings
{
    /// <summary>
    /// Follows a dotted property path from a root object, listening to PropertyChanged on every
    /// object along it; any change along the path re-hooks and raises Changed.
    /// </summary>
    public sealed class MvxSourcePathObserver : IDisposable
    {
        readonly object _root;
        readonly string[] _steps;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> _subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        bool _disposed;

        public MvxSourcePathObserver(object root, string path)
        {
            _root = root;
            // Each dotted piece is taken as one property name, so this stub has no indexer steps
            // such as Items[0], which MvvmCross source paths accept.
            _steps = string.IsNullOrEmpty(path) || path == "." ? Array.Empty<string>() : path.Split('.').Select(s => s.Trim()).ToArray();
            Hook();
        }

        public event EventHandler Changed;

        /// <summary>Declared type of the last property on the path (object for the root itself).</summary>
        public Type LeafType { get; private set; } = typeof(object);

        void Hook()
        {
            lock (_subscriptions)
            {
                Unhook();
                var current = _root;
                for (var i = 0; i < _steps.Length && current != null; i++)
                {
                    if (current is INotifyPropertyChanged inpc)
                    {
                        var name = _steps[i];
                        PropertyChangedEventHandler handler = (s, e) =>
                        {
                            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) OnChanged();
                        };
                        inpc.PropertyChanged += handler;
                        _subscriptions.Add((inpc, handler));
                    }
                    if (i == _steps.Length - 1 || !TryGetStep(current, _steps[i], out current)) break;
                }
            }
        }

        void Unhook()
        {
            foreach (var (source, handler) in _subscriptions) source.PropertyChanged -= handler;
            _subscriptions.Clear();
        }

        void OnChanged()
        {
            if (_disposed) return;
            Hook();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        bool TryGetStep(object source, string name, out object value)
        {
            var property = source.GetType().FindProperty(name);
            if (property == null || !property.CanRead)
            {
                value = null;
                return false;
            }
            LeafType = property.PropertyType;
            value = property.GetValue(source);
            return true;
        }

        /// <summary>False when the path cannot be followed (a null or missing step).</summary>
        public bool TryGetValue(out object value)
        {
            value = _root;
            if (_steps.Length == 0) return true;
            foreach (var step in _steps)
            {
                if (value == null || !TryGetStep(value, step, out value)) { value = null; return false; }
            }
            return true;
        }

        public bool TrySetValue(object value)
        {
            if (_steps.Length == 0) return false;
            var current = _root;
            for (var i = 0; i < _steps.Length - 1; i++)
            {
                if (current == null || !TryGetStep(current, _steps[i], out current)) return false;
            }
            var property = current?.GetType().FindProperty(_steps[_steps.Length - 1]);
            if (property == null || !property.CanWrite) return false;
            property.SetValue(current, property.PropertyType.MakeSafeValue(value));
            return true;
        }

        public void Dispose()
        {
            _disposed = true;
            lock (_subscriptions) Unhook();
        }
    }

    /// <summary>
    /// One binding from a data-context path to a target: the value goes through the converter
    /// (named converters are looked up when first needed), falls back to FallbackValue when the
    /// path or conversion fails, is coerced to the target type and set on the main thread.
    /// Two-way bindings write target changes back through ConvertBack.
    /// </summary>
    public class MvxFullBinding : MvxBinding, IMvxUpdateableBinding
    {
        readonly MvxBindingDescription _description;
        readonly MvxBindingMode _mode;
        IMvxTargetBinding _targetBinding;
        MvxSourcePathObserver _source;
        IMvxValueConverter _converter;
        object _dataContext;
        bool _updating;

        public MvxFullBinding(object target, MvxBindingDescription description, object dataContext)
        {
            _description = description;
            _converter = description.Converter;
            _targetBinding = MvxBindingServices.TargetBindingFactory.CreateBinding(target, description.TargetName);
            if (_targetBinding == null)
                MvxBindingServices.Log.Warn($"Failed to create target binding for {description.TargetName} on {target?.GetType().Name}");
            _mode = description.Mode != MvxBindingMode.Default ? description.Mode : _targetBinding?.DefaultMode ?? MvxBindingMode.OneWay;
            if (_mode == MvxBindingMode.Default) _mode = MvxBindingMode.OneWay;
            if (_targetBinding != null && (_mode == MvxBindingMode.TwoWay || _mode == MvxBindingMode.OneWayToSource))
            {
                _targetBinding.SubscribeToEvents();
                _targetBinding.ValueChanged += OnTargetValueChanged;
            }
            DataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                _source?.Dispose();
                _source = null;
                if (_targetBinding == null) return;
                _source = new MvxSourcePathObserver(value, _description.SourcePath);
                if (_mode == MvxBindingMode.OneWay || _mode == MvxBindingMode.TwoWay)
                    _source.Changed += (s, e) => MvxMainThread.Run(UpdateTargetFromSource);
                if (_mode == MvxBindingMode.OneWayToSource) return;
                UpdateTargetFromSource();
            }
        }

        IMvxValueConverter Converter
            => _converter ??= string.IsNullOrEmpty(_description.ConverterName) ? null : MvxBindingServices.ValueConverterLookup.Find(_description.ConverterName);

        protected virtual void UpdateTargetFromSource()
        {
            var source = _source;
            var target = _targetBinding;
            if (source == null || target == null || _updating) return;

            object value;
            if (!source.TryGetValue(out var raw))
            {
                value = _description.FallbackValue;
            }
            else
            {
                value = Convert(raw, target.TargetValueType);
                if (value == MvxBindingConstant.UnsetValue) value = _description.FallbackValue;
            }
            if (value == MvxBindingConstant.DoNothing) return;

            _updating = true;
            try
            {
                target.SetValue(target.TargetValueType.MakeSafeValue(value));
            }
            catch (Exception e)
            {
                MvxBindingServices.Log.Error(e, $"Problem seen during binding execution for {_description}");
            }
            finally
            {
                _updating = false;
            }
        }

        object Convert(object value, Type targetType)
        {
            var converter = Converter;
            if (converter == null)
            {
                if (!string.IsNullOrEmpty(_description.ConverterName))
                    MvxBindingServices.Log.Warn($"Value converter {_description.ConverterName} not found");
                return value;
            }
            try
            {
                return converter.Convert(value, targetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            catch (Exception e)
            {
                MvxBindingServices.Log.Error(e, $"Problem converting value for {_description}");
                return MvxBindingConstant.UnsetValue;
            }
        }

        void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            var source = _source;
            if (_updating || source == null) return;
            var value = e.Value;
            var converter = Converter;
            if (converter != null)
                value = converter.ConvertBack(value, source.LeafType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == MvxBindingConstant.UnsetValue || value == MvxBindingConstant.DoNothing) return;
            _updating = true;
            try
            {
                source.TrySetValue(value);
            }
            finally
            {
                _updating = false;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _source?.Dispose();
                _source = null;
                if (_targetBinding != null) _targetBinding.ValueChanged -= OnTargetValueChanged;
                _targetBinding?.Dispose();
                _targetBinding = null;
            }
            base.Dispose(isDisposing);
        }
    }
}
