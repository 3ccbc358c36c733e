// Stand-in for MvvmCross.Binding.Bindings.Target.Construction: the target-binding factory
// registry (custom factories by target type and name, then reflection on properties and events)
// and the RegisterCustomBindingFactory<T> extension.
using System;
using System.Collections.Generic;
using MvvmCross.Binding.Extensions;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactory
    {
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    public interface IMvxTargetBindingFactoryRegistry : IMvxTargetBindingFactory
    {
        void AddOrOverwrite(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory);
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly Dictionary<(Type, string), Func<object, IMvxTargetBinding>> _factories = new Dictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        public void AddOrOverwrite(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory)
        {
            lock (_factories) _factories[(targetType, targetName)] = factory;
        }

        public IMvxTargetBinding CreateBinding(object target, string targetName)
            => TryCreateBinding(target, targetName, out var binding) ? binding : null;

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            if (target == null || string.IsNullOrEmpty(targetName)) return false;
            return TryCreateSpecificFactoryBinding(target, targetName, out binding)
                || TryCreateReflectionBasedBinding(target, targetName, out binding);
        }

        /// <summary>Looks for a factory registered for the target's class, its base classes, then its interfaces.</summary>
        protected virtual bool TryCreateSpecificFactoryBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            var type = target.GetType();
            for (var t = type; t != null; t = t.BaseType)
            {
                if (TryFactory(t, target, targetName, out binding)) return true;
            }
            foreach (var iface in type.GetInterfaces())
            {
                if (TryFactory(iface, target, targetName, out binding)) return true;
            }
            binding = null;
            return false;
        }

        bool TryFactory(Type type, object target, string targetName, out IMvxTargetBinding binding)
        {
            Func<object, IMvxTargetBinding> factory;
            lock (_factories) _factories.TryGetValue((type, targetName), out factory);
            binding = factory?.Invoke(target);
            return binding != null;
        }

        protected virtual bool TryCreateReflectionBasedBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            var property = target.GetType().FindProperty(targetName);
            if (property != null)
            {
                binding = new MvxPropertyInfoTargetBinding(target, property);
                return true;
            }
            if (target.GetType().GetEvent(targetName) != null)
            {
                binding = new MvxEventNameTargetBinding(target, targetName);
                return true;
            }
            binding = null;
            return false;
        }
    }

    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterCustomBindingFactory<TTarget>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TTarget, IMvxTargetBinding> creator) where TTarget : class
            => registry.AddOrOverwrite(typeof(TTarget), customName, target => creator((TTarget)target));
    }
}
