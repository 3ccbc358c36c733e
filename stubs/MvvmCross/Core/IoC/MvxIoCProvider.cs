// Stand-in for MvvmCross's IoC container (MvvmCross.IoC): registrations, lazy singletons,
// constructor injection and child containers that fall back to their parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Exceptions;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool TryResolve(Type type, out object resolved);
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);

        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterType(Type tFrom, Type tTo);
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        void RegisterSingleton(Type tInterface, object theObject);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        IMvxIoCProvider CreateChildContainer();
    }

    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string message) : base(message) { }
        public MvxIoCResolveException(Exception innerException, string message) : base(innerException, message) { }
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        interface IResolver { object Resolve(); }

        sealed class FuncResolver : IResolver
        {
            readonly Func<object> _create;
            public FuncResolver(Func<object> create) { _create = create; }
            public object Resolve() => _create();
        }

        sealed class SingletonResolver : IResolver
        {
            readonly object _instance;
            public SingletonResolver(object instance) { _instance = instance; }
            public object Resolve() => _instance;
        }

        sealed class LazySingletonResolver : IResolver
        {
            readonly object _lock = new object();
            Func<object> _create;
            object _instance;
            volatile bool _created;
            public LazySingletonResolver(Func<object> create) { _create = create; }
            public object Resolve()
            {
                if (_created) return _instance;
                lock (_lock)
                {
                    if (!_created)
                    {
                        _instance = _create();
                        _created = true;
                        _create = null;
                    }
                    return _instance;
                }
            }
        }

        [ThreadStatic] static HashSet<Type> _constructing;

        readonly Dictionary<Type, IResolver> _resolvers = new Dictionary<Type, IResolver>();
        readonly object _lock = new object();
        readonly MvxIoCProvider _parent;

        public MvxIoCProvider() { }

        protected MvxIoCProvider(MvxIoCProvider parent) { _parent = parent; }

        /// <summary>Makes a fresh root container and installs it as Mvx.IoCProvider.</summary>
        public static IMvxIoCProvider Initialize()
        {
            // MvvmCross's Initialize returns the existing provider when one has already been set
            // up. This stub builds a new root container on every call and replaces Mvx.IoCProvider
            // with it, so any registrations made earlier are no longer reachable through
            // Mvx.IoCProvider.
            var provider = new MvxIoCProvider();
            Mvx.IoCProvider = provider;
            return provider;
        }

        IResolver FindResolver(Type type)
        {
            lock (_lock)
            {
                if (_resolvers.TryGetValue(type, out var resolver)) return resolver;
            }
            return _parent?.FindResolver(type);
        }

        void Register(Type type, IResolver resolver)
        {
            lock (_lock) { _resolvers[type] = resolver; }
        }

        public bool CanResolve(Type type) => FindResolver(type) != null;

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            var resolver = FindResolver(type);
            if (resolver == null)
                throw new MvxIoCResolveException($"Failed to resolve type {type.FullName}");
            return resolver.Resolve();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var ok = TryResolve(typeof(T), out var obj);
            resolved = obj as T;
            return ok && resolved != null;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            var resolver = FindResolver(type);
            if (resolver == null) { resolved = null; return false; }
            resolved = resolver.Resolve();
            return true;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Builds the type through the public constructor with the most parameters that can all be
        /// filled from registrations (or their default values).
        /// </summary>
        public virtual object IoCConstruct(Type type)
        {
            var constructing = _constructing ??= new HashSet<Type>();
            if (!constructing.Add(type))
                throw new MvxIoCResolveException($"Circular dependency detected while constructing {type.FullName}");
            try
            {
                var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                    .OrderByDescending(c => c.GetParameters().Length).ToList();
                if (constructors.Count == 0)
                    throw new MvxIoCResolveException($"No public constructor found for {type.FullName}");

                foreach (var constructor in constructors)
                {
                    var parameters = constructor.GetParameters();
                    if (!parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                        continue;
                    var args = parameters.Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                    try
                    {
                        return constructor.Invoke(args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new MvxIoCResolveException(e.InnerException, $"Failed to construct {type.FullName}: {e.InnerException?.Message}");
                    }
                }

                var missing = constructors[0].GetParameters()
                    .Where(p => !CanResolve(p.ParameterType) && !p.HasDefaultValue)
                    .Select(p => p.ParameterType.FullName);
                throw new MvxIoCResolveException($"Failed to construct {type.FullName}: unresolved parameters {string.Join(", ", missing)}");
            }
            finally
            {
                constructing.Remove(type);
            }
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => RegisterType(typeof(TFrom), typeof(TTo));

        public void RegisterType(Type tFrom, Type tTo)
            => Register(tFrom, new FuncResolver(() => IoCConstruct(tTo)));

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => RegisterSingleton(typeof(TInterface), theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
            => Register(typeof(TInterface), new LazySingletonResolver(theConstructor));

        public void RegisterSingleton(Type tInterface, object theObject)
            => Register(tInterface, new SingletonResolver(theObject));

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), new LazySingletonResolver(() => IoCConstruct(typeof(TType))));

        public IMvxIoCProvider CreateChildContainer() => new MvxIoCProvider(this);
    }
}
