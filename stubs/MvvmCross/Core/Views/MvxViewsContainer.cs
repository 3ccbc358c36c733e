// Stand-in for MvvmCross.Views: IMvxView, IMvxViewsContainer/MvxViewsContainer and the lookup
// builder that pairs view types with their view-model types (a view model may have views in
// several hosts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Base;
using MvvmCross.Exceptions;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxView : IMvxDataConsumer
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxViewFinder
    {
        Type GetViewType(Type viewModelType);
    }

    public interface IMvxViewsContainer : IMvxViewFinder
    {
        void Add(Type viewModelType, Type viewType);
        void AddAll(IEnumerable<KeyValuePair<Type, Type>> viewModelViewLookup);
        bool TryGetViewType(Type viewModelType, out Type viewType);
        IReadOnlyList<Type> GetViewTypes(Type viewModelType);
    }

    public class MvxViewsContainer : IMvxViewsContainer
    {
        readonly Dictionary<Type, List<Type>> _bindingMap = new Dictionary<Type, List<Type>>();

        /// <summary>The first view added for a view model is its view; others serve it in other hosts.</summary>
        public void Add(Type viewModelType, Type viewType)
        {
            lock (_bindingMap)
            {
                // A later Add for the same view model keeps the first view and only appends the
                // new one, unlike MvvmCross, whose container replaces the mapped view.
                if (!_bindingMap.TryGetValue(viewModelType, out var views)) _bindingMap[viewModelType] = views = new List<Type>();
                if (!views.Contains(viewType)) views.Add(viewType);
            }
        }

        public void AddAll(IEnumerable<KeyValuePair<Type, Type>> viewModelViewLookup)
        {
            foreach (var pair in viewModelViewLookup) Add(pair.Key, pair.Value);
        }

        public bool TryGetViewType(Type viewModelType, out Type viewType)
        {
            viewType = GetViewTypes(viewModelType).FirstOrDefault();
            return viewType != null;
        }

        public IReadOnlyList<Type> GetViewTypes(Type viewModelType)
        {
            lock (_bindingMap) return _bindingMap.TryGetValue(viewModelType, out var views) ? views.ToArray() : Array.Empty<Type>();
        }

        public virtual Type GetViewType(Type viewModelType)
        {
            if (viewModelType != null && TryGetViewType(viewModelType, out var viewType)) return viewType;
            throw new MvxException($"Could not find view for {viewModelType}");
        }
    }

    /// <summary>
    /// Every concrete IMvxView type is paired with the type of its most specific ViewModel
    /// property, or else with the view model named like the view ("FooPage" -> "FooViewModel").
    /// </summary>
    public class MvxViewModelViewLookupBuilder
    {
        static readonly string[] ViewSuffixes = { "Page", "View", "Activity", "Fragment" };

        public virtual IList<KeyValuePair<Type, Type>> Build(IEnumerable<Assembly> viewAssemblies, IEnumerable<Assembly> viewModelAssemblies)
        {
            var viewModelsByName = viewModelAssemblies.Distinct().SelectMany(SafeGetTypes)
                .Where(IsConcreteViewModel)
                .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            var result = new List<KeyValuePair<Type, Type>>();
            var views = viewAssemblies.Distinct().SelectMany(SafeGetTypes)
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(IMvxView).IsAssignableFrom(t));
            foreach (var viewType in views)
            {
                var viewModelType = GetViewModelType(viewType, viewModelsByName);
                if (viewModelType != null) result.Add(new KeyValuePair<Type, Type>(viewModelType, viewType));
            }
            return result;
        }

        protected virtual Type GetViewModelType(Type viewType, IDictionary<string, Type> viewModelsByName)
        {
            var typed = viewType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.Name == "ViewModel" && IsConcreteViewModel(p.PropertyType))
                .Select(p => p.PropertyType)
                .OrderByDescending(Depth).FirstOrDefault();
            if (typed != null) return typed;
            foreach (var suffix in ViewSuffixes)
            {
                if (viewType.Name.EndsWith(suffix, StringComparison.Ordinal)
                    && viewModelsByName.TryGetValue(viewType.Name.Substring(0, viewType.Name.Length - suffix.Length) + "ViewModel", out var byName))
                    return byName;
            }
            return null;
        }

        static bool IsConcreteViewModel(Type type)
            => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
               && typeof(IMvxViewModel).IsAssignableFrom(type) && type != typeof(MvxNullViewModel);

        static int Depth(Type type)
        {
            var depth = 0;
            for (var t = type; t != null; t = t.BaseType) depth++;
            return depth;
        }

        static IEnumerable<Type> SafeGetTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
