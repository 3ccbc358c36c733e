// Stand-in for Android's android.view.LayoutInflater: builds a view tree from the app's own layout XML
// (found through ResourceIdRegistry), creating each element's managed view type.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class InflateException : Exception
    {
        public InflateException(string message, Exception inner = null) : base(message, inner) { }
    }

    /// <summary>The attributes of one layout XML element, as handed to view constructors.</summary>
    public class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        readonly List<XAttribute> _attributes;
        readonly string _position;

        internal XmlAttributeSet(XElement element, string file, ResourceIdRegistry.Registration owner)
        {
            ElementName = element.Name.LocalName;
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
            var line = ((System.Xml.IXmlLineInfo)element).LineNumber;
            _position = $"{file}:{line} <{ElementName}>";
            Owner = owner;
        }

        internal ResourceIdRegistry.Registration Owner { get; }
        /// <summary>The XML element name, e.g. TextView or mvvmcross.droidx.MvxRecyclerView.</summary>
        public string ElementName { get; }

        /// <summary>Value of the attribute with this local name, android namespace first; null if absent.</summary>
        public static string Get(IAttributeSet attrs, string name) =>
            attrs?.GetAttributeValue(AndroidNamespace, name) ?? attrs?.GetAttributeValue(null, name);

        public int AttributeCount => _attributes.Count;
        public string ClassAttribute => GetAttributeValue("", "class") ?? GetAttributeValue(null, "class");
        public string IdAttribute => GetAttributeValue(AndroidNamespace, "id");
        public string PositionDescription => _position;
        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;
        public string GetAttributeValue(int index) => _attributes[index].Value;

        /// <summary>A null namespace matches any namespace (e.g. MvxBind under local: or app:).</summary>
        public string GetAttributeValue(string @namespace, string name)
        {
            foreach (var a in _attributes)
                if (a.Name.LocalName == name && (@namespace == null || a.Name.NamespaceName == @namespace))
                    return a.Value;
            return null;
        }

        public int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue)
        {
            var v = GetAttributeValue(@namespace, attribute);
            return v != null && v.StartsWith("@") ? ResourceIdRegistry.ResolveReference(v, this) : defaultValue;
        }
    }

    [Register("android/view/LayoutInflater")]
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly ConditionalWeakTable<Context, LayoutInflater> _inflaters = new ConditionalWeakTable<Context, LayoutInflater>();
        static readonly ConcurrentDictionary<string, Type> _typeCache = new ConcurrentDictionary<string, Type>();
        static Dictionary<string, List<Type>> _javaTypes;
        static int _indexedAssemblyCount;
        static readonly string[] _shortNamePrefixes = { "android.widget.", "android.webkit.", "android.view." };

        protected LayoutInflater(Context context) { Context = context; }
        protected LayoutInflater(LayoutInflater original, Context newContext)
        {
            Context = newContext;
            Factory = original.Factory;
            Factory2 = original.Factory2;
            ViewInflated = original.ViewInflated;
        }

        /// <summary>The inflater of a context (one per context, as Android's system service).</summary>
        public static LayoutInflater From(Context context) => _inflaters.GetValue(context, c => new LayoutInflater(c));

        public Context Context { get; }
        public IFactory Factory { get; set; }
        public IFactory2 Factory2 { get; set; }

        /// <summary>
        /// Called for every view the inflater creates, right after construction and before its XML
        /// children are added (where Android would call a Factory). Copied by CloneInContext.
        /// </summary>
        public Action<View, IAttributeSet> ViewInflated { get; set; }

        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(this, newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var (path, owner) = ResourceIdRegistry.FindResource(resource, "layout");
            if (path == null)
                throw new InflateException($"Layout resource 0x{resource:x} ({ResourceIdRegistry.GetName(resource) ?? "unknown"}) not found in any registered Resources folder");
            XDocument doc;
            try { doc = XDocument.Load(path, LoadOptions.SetLineInfo); }
            catch (Exception ex) { throw new InflateException($"Cannot read layout {path}", ex); }
            var element = doc.Root;
            var attrs = new XmlAttributeSet(element, path, owner);

            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root, path, owner);
                return root;
            }

            var view = CreateViewFromTag(root, element.Name.LocalName, attrs);
            // With no root, this stub still gives the view margin layout params read from the
            // element, unlike Android, which sets no layout params on a view inflated without a
            // root.
            var lp = root != null ? root.GenerateLayoutParams(attrs) : new ViewGroup.MarginLayoutParams(Context, attrs);
            if (!(root != null && attachToRoot))
                view.LayoutParameters = lp;
            if (view is ViewGroup group)
                InflateChildren(element, group, path, owner);
            view.OnFinishInflate();
            if (root != null && attachToRoot)
            {
                root.AddView(view, lp);
                return root;
            }
            return view;
        }

        void InflateChildren(XElement parentElement, ViewGroup parent, string file, ResourceIdRegistry.Registration owner)
        {
            foreach (var child in parentElement.Elements())
            {
                var name = child.Name.LocalName;
                var attrs = new XmlAttributeSet(child, file, owner);
                // This stub skips these elements whole, unlike Android, where requestFocus gives
                // the parent focus, tag sets a keyed tag on the parent and fragment goes to the
                // factories.
                if (name == "requestFocus" || name == "tag" || name == "fragment")
                    continue;
                if (name == "include")
                {
                    var layout = ResourceIdRegistry.ResolveReference(attrs.GetAttributeValue("", "layout") ?? attrs.GetAttributeValue(null, "layout"), attrs);
                    var before = parent.ChildCount;
                    Inflate(layout, parent, true);
                    // When the included layout is a merge, this stub still gives the include's id
                    // to the first merged child, unlike Android, which applies the id only to a
                    // root that is not a merge; the include's visibility attribute is also not
                    // applied here, though Android applies it.
                    if (parent.ChildCount > before && attrs.IdAttribute != null)
                        parent.GetChildAt(before).Id = ResourceIdRegistry.ResolveReference(attrs.IdAttribute, attrs);
                    if (parent.ChildCount > before && XmlAttributeSet.Get(attrs, "layout_width") != null)
                        parent.GetChildAt(before).LayoutParameters = parent.GenerateLayoutParams(attrs);
                    continue;
                }
                var view = CreateViewFromTag(parent, name, attrs);
                var lp = parent.GenerateLayoutParams(attrs);
                if (view is ViewGroup group)
                    InflateChildren(child, group, file, owner);
                parent.AddView(view, lp);
                // Each child gets OnFinishInflate after AddView in this stub, unlike Android,
                // which calls it once the child's own children are inflated and before adding it
                // to the parent.
                view.OnFinishInflate();
            }
        }

        View CreateViewFromTag(View parent, string name, IAttributeSet attrs)
        {
            if (name == "view")
                name = attrs.ClassAttribute ?? throw new InflateException($"{attrs.PositionDescription}: <view> needs a class attribute");
            View view = null;
            try
            {
                view = Factory2?.OnCreateView(parent, name, Context, attrs) ?? Factory?.OnCreateView(name, Context, attrs);
                if (view == null)
                    view = name.IndexOf('.') < 0 ? OnCreateView(parent, name, attrs) : CreateView(name, null, attrs);
            }
            catch (InflateException) { throw; }
            catch (Exception ex)
            {
                throw new InflateException($"{attrs.PositionDescription}: error inflating class {name}", ex is TargetInvocationException t && t.InnerException != null ? t.InnerException : ex);
            }
            ViewInflated?.Invoke(view, attrs);
            return view;
        }

        protected virtual View OnCreateView(View parent, string name, IAttributeSet attrs) => OnCreateView(name, attrs);

        protected virtual View OnCreateView(string name, IAttributeSet attrs)
        {
            foreach (var prefix in _shortNamePrefixes)
                if (FindViewType(prefix + name) != null)
                    return CreateView(name, prefix, attrs);
            return CreateView(name, "android.view.", attrs);
        }

        /// <summary>Creates the view for a class name, trying the (Context, IAttributeSet), (Context, IAttributeSet, int) and (Context) constructors.</summary>
        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            var type = FindViewType((prefix ?? "") + name) ?? throw new InflateException($"{attrs?.PositionDescription}: class {(prefix ?? "") + name} not found");
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var ctor = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            if (ctor != null) return (View)ctor.Invoke(new object[] { Context, attrs });
            // The three-argument and Context-only fallbacks exist only in this stub; Android's
            // inflater uses just the (Context, AttributeSet) constructor and fails without it.
            ctor = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet), typeof(int) }, null);
            if (ctor != null) return (View)ctor.Invoke(new object[] { Context, attrs, 0 });
            ctor = type.GetConstructor(flags, null, new[] { typeof(Context) }, null)
                ?? throw new InflateException($"{attrs?.PositionDescription}: {type.FullName} has no (Context[, IAttributeSet]) constructor");
            var view = (View)ctor.Invoke(new object[] { Context });
            if (attrs != null) view.ReadAttributes(attrs);
            return view;
        }

        /// <summary>
        /// Finds the managed View type for a layout element name: its [Register] name or its full
        /// type name, compared without case ('/' and '$' count as '.').
        /// </summary>
        public static Type FindViewType(string name) => FindJavaType(name, typeof(View));

        /// <summary>Finds a managed Java-peer type assignable to <paramref name="baseType"/> by Java or managed name (as FindViewType).</summary>
        public static Type FindJavaType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var cacheKey = baseType.FullName + "|" + name;
            if (_typeCache.TryGetValue(cacheKey, out var cached)) return cached;
            // Lower-casing lets tags match whatever their case, so a tag such as textview inflates
            // here, unlike Android, whose class lookup is case-sensitive.
            var key = Normalize(name);
            Type found = null;
            for (int attempt = 0; attempt < 2 && found == null; attempt++)
            {
                var index = GetIndex(loadReferences: attempt == 1);
                if (index.TryGetValue(key, out var candidates))
                    found = candidates.Find(baseType.IsAssignableFrom);
            }
            if (found != null) _typeCache[cacheKey] = found;
            return found;
        }

        static string Normalize(string name) => name.Replace('/', '.').Replace('$', '.').Replace('+', '.').ToLowerInvariant();

        static Dictionary<string, List<Type>> GetIndex(bool loadReferences)
        {
            lock (_typeCache)
            {
                if (loadReferences)
                {
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().ToList())
                        foreach (var reference in asm.GetReferencedAssemblies())
                            try { AppDomain.CurrentDomain.Load(reference); } catch { }
                }
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (_javaTypes != null && assemblies.Length == _indexedAssemblyCount) return _javaTypes;
                var index = new Dictionary<string, List<Type>>();
                void Add(string k, Type t)
                {
                    if (!index.TryGetValue(k, out var list)) index[k] = list = new List<Type>();
                    if (!list.Contains(t)) list.Add(t);
                }
                foreach (var asm in assemblies)
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                    catch { continue; }
                    foreach (var t in types)
                    {
                        if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(Java.Lang.Object).IsAssignableFrom(t)) continue;
                        var register = t.GetCustomAttribute<RegisterAttribute>(false);
                        if (register != null) Add(Normalize(register.Name), t);
                        Add(Normalize(t.FullName), t);
                    }
                }
                _indexedAssemblyCount = assemblies.Length;
                return _javaTypes = index;
            }
        }

        public interface IFactory
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        public interface IFactory2 : IFactory
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }
    }
}
