// Stand-in for MvvmCross.Binding.BindingContext: IMvxBindingContext/MvxBindingContext (data
// context shared by a view's bindings), IMvxBindingContextOwner and its extensions
// (CreateBindingSet, AddBinding, ClearAllBindings), plus MvvmCross.Binding.Attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.Attributes
{
    /// <summary>Marks view properties set to null when the owner's bindings are cleared.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MvxSetToNullAfterBindingAttribute : Attribute
    {
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : IMvxDataConsumer
    {
        event EventHandler DataContextChanged;
        void RegisterBinding(object target, IMvxUpdateableBinding binding);
        void RegisterBindingsWithClearKey(object clearKey, IEnumerable<KeyValuePair<object, IMvxUpdateableBinding>> bindings);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    /// <summary>Setting DataContext rebinds every registered binding, then runs delayed bind actions.</summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        /// <summary>
        /// Clear keys are stored but never used for removal: unlike MvvmCross, there is no
        /// ClearBindings(clearKey), so only ClearAllBindings removes bindings, all at once.
        /// </summary>
        readonly List<(object ClearKey, IMvxUpdateableBinding Binding)> _bindings = new List<(object, IMvxUpdateableBinding)>();
        /// <summary>
        /// Nothing adds to this list: unlike MvvmCross, the context has no DelayBind, so
        /// OnDataContextChange always finds it empty.
        /// </summary>
        readonly List<Action> _delayedActions = new List<Action>();
        object _dataContext;

        public MvxBindingContext() { }

        public MvxBindingContext(object dataContext) { _dataContext = dataContext; }

        public event EventHandler DataContextChanged;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                if (ReferenceEquals(_dataContext, value)) return;
                _dataContext = value;
                OnDataContextChange();
            }
        }

        protected virtual void OnDataContextChange()
        {
            List<(object, IMvxUpdateableBinding)> bindings;
            lock (_bindings) bindings = _bindings.ToList();
            foreach (var (_, binding) in bindings) binding.DataContext = _dataContext;

            List<Action> delayed;
            lock (_delayedActions) { delayed = _delayedActions.ToList(); _delayedActions.Clear(); }
            foreach (var action in delayed) action();

            DataContextChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            lock (_bindings) _bindings.Add((target, binding));
        }

        public void RegisterBindingsWithClearKey(object clearKey, IEnumerable<KeyValuePair<object, IMvxUpdateableBinding>> bindings)
        {
            lock (_bindings) _bindings.AddRange(bindings.Select(b => (clearKey, b.Value)));
        }

        public void ClearAllBindings()
        {
            List<IMvxUpdateableBinding> removed;
            lock (_bindings)
            {
                removed = _bindings.Select(b => b.Binding).ToList();
                _bindings.Clear();
            }
            foreach (var binding in removed) binding.Dispose();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget self)
            where TTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TTarget, TSource>(self);

        public static IMvxBindingContext EnsureBindingContext(this IMvxBindingContextOwner owner)
            => owner.BindingContext ??= new MvxBindingContext();

        /// <summary>Binds the target now against the owner's data context and keeps the binding in the context.</summary>
        public static void AddBinding(this IMvxBindingContextOwner owner, object target, IMvxUpdateableBinding binding, object clearKey = null)
        {
            var context = owner.EnsureBindingContext();
            if (clearKey == null) context.RegisterBinding(target, binding);
            else context.RegisterBindingsWithClearKey(clearKey, new[] { new KeyValuePair<object, IMvxUpdateableBinding>(target, binding) });
        }
    }
}
