// Stand-in for the resource table Android builds from each app's generated Resource class: maps
// resource ids to names and layout ids to the layout XML files under a part's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Views
{
    /// <summary>
    /// Each app part registers its Resource class (nested classes Id, Layout, Drawable, Attribute,
    /// String, ... holding int fields) together with its Resources folder, which holds layout/*.xml.
    /// Ids named in a layout as @+id/x that no Resource class declares get a stable generated id.
    /// </summary>
    public static class ResourceIdRegistry
    {
        internal sealed class Registration
        {
            public Type ResourceClass;
            public string Folder;
            public readonly Dictionary<string, Dictionary<string, int>> Ids = new Dictionary<string, Dictionary<string, int>>();

            public int Find(string type, string name) =>
                Ids.TryGetValue(type, out var names) && names.TryGetValue(name, out var id) ? id : 0;
        }

        static readonly object _lock = new object();
        static readonly List<Registration> _registrations = new List<Registration>();
        static readonly Dictionary<int, List<(string Type, string Name, Registration Owner)>> _byId = new Dictionary<int, List<(string, string, Registration)>>();
        static readonly Dictionary<string, int> _generatedIds = new Dictionary<string, int>();
        static int _nextGeneratedId = 0x7e000000;

        static readonly Dictionary<string, string> _typeByClassName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Animation"] = "anim", ["Animator"] = "animator", ["Array"] = "array", ["Attribute"] = "attr",
            ["Boolean"] = "bool", ["Color"] = "color", ["Dimension"] = "dimen", ["Drawable"] = "drawable",
            ["Font"] = "font", ["Id"] = "id", ["Integer"] = "integer", ["Layout"] = "layout", ["Menu"] = "menu",
            ["Mipmap"] = "mipmap", ["Plurals"] = "plurals", ["Raw"] = "raw", ["String"] = "string",
            ["Style"] = "style", ["Styleable"] = "styleable", ["Xml"] = "xml",
        };

        static ResourceIdRegistry()
        {
            // The framework's layouts the app uses are the stand-in's own, under its Resources folder.
            Register(typeof(Android.Resource), "Mono.Android/Resources");
        }

        /// <summary>
        /// Registers a part's Resource class. <paramref name="resourcesFolder"/> is the folder holding
        /// layout/; a relative path is looked up from the app's base directory, the current directory
        /// and their parents. Registering the same class again only updates the folder.
        /// </summary>
        public static void Register(Type resourceClass, string resourcesFolder)
        {
            if (resourceClass == null) throw new ArgumentNullException(nameof(resourceClass));
            lock (_lock)
            {
                var reg = _registrations.FirstOrDefault(r => r.ResourceClass == resourceClass);
                if (reg != null)
                {
                    reg.Folder = FindFolder(resourcesFolder) ?? reg.Folder;
                    return;
                }
                reg = new Registration { ResourceClass = resourceClass, Folder = FindFolder(resourcesFolder) };
                foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var type = _typeByClassName.TryGetValue(nested.Name, out var t) ? t : nested.Name.ToLowerInvariant();
                    var names = new Dictionary<string, int>(StringComparer.Ordinal);
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int)) continue;
                        var id = (int)field.GetValue(null);
                        names[field.Name] = id;
                        if (type == "styleable") continue;
                        if (!_byId.TryGetValue(id, out var entries)) _byId[id] = entries = new List<(string, string, Registration)>();
                        entries.Add((type, field.Name, reg));
                    }
                    reg.Ids[type] = names;
                }
                _registrations.Add(reg);
            }
        }

        static string FindFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder)) return null;
            if (Path.IsPathRooted(folder)) return folder;
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, folder);
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            return Path.GetFullPath(folder);
        }

        /// <summary>The id of a resource by its type ("id", "layout", "drawable", "attr", "string"...) and name; 0 when unknown.</summary>
        public static int GetId(string type, string name)
        {
            lock (_lock)
            {
                for (int i = _registrations.Count - 1; i >= 0; i--)
                {
                    var id = _registrations[i].Find(type, name);
                    if (id != 0) return id;
                }
                return type == "id" && _generatedIds.TryGetValue(name, out var g) ? g : 0;
            }
        }

        /// <summary>The resource name (without type) of an id, or null.</summary>
        public static string GetName(int id)
        {
            lock (_lock)
            {
                if (_byId.TryGetValue(id, out var e)) return e[0].Name;
                foreach (var kv in _generatedIds)
                    if (kv.Value == id) return kv.Key;
                return null;
            }
        }

        /// <summary>The resource type ("id", "layout", ...) of an id, or null.</summary>
        public static string GetTypeName(int id)
        {
            lock (_lock)
                return _byId.TryGetValue(id, out var e) ? e[0].Type : _generatedIds.ContainsValue(id) ? "id" : null;
        }

        /// <summary>The first registration declaring this id under the folder type whose folder holds the file.</summary>
        internal static (string Path, Registration Owner) FindResource(int id, string folderType)
        {
            List<(string Type, string Name, Registration Owner)> entries;
            lock (_lock)
            {
                if (!_byId.TryGetValue(id, out var e)) return (null, null);
                entries = e.Where(x => x.Type == folderType).ToList();
            }
            foreach (var (_, name, owner) in entries)
            {
                var path = FindFile(owner.Folder, folderType, name);
                if (path != null) return (path, owner);
            }
            return (null, null);
        }

        /// <summary>The Resource class registration that declares an id (the first one when several do).</summary>
        internal static Registration OwnerOf(int id)
        {
            lock (_lock)
                return _byId.TryGetValue(id, out var e) ? e[0].Owner : null;
        }

        static string FindFile(string folder, string folderType, string name)
        {
            if (folder == null) return null;
            var dir = Path.Combine(folder, folderType);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.EnumerateFiles(dir))
            {
                var ext = Path.GetExtension(file).ToLowerInvariant();
                if ((ext == ".xml" || ext == ".axml") && string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                    return file;
            }
            return null;
        }

        /// <summary>
        /// Resolves "@+id/x", "@id/x", "@layout/x", "@drawable/x", "@android:id/x" to an id, preferring
        /// the Resource class that owns the layout being read. Unknown ids get a generated id; other
        /// unknown references and plain values give 0.
        /// </summary>
        public static int ResolveReference(string reference, Android.Util.IAttributeSet context = null)
        {
            if (string.IsNullOrEmpty(reference) || reference[0] != '@') return 0;
            var body = reference.Substring(reference.StartsWith("@+") ? 2 : 1);
            var slash = body.IndexOf('/');
            if (slash < 0) return 0;
            var type = body.Substring(0, slash);
            var name = body.Substring(slash + 1);
            var colon = type.IndexOf(':');
            lock (_lock)
            {
                if (colon >= 0)
                {
                    var framework = type.Substring(0, colon) == "android";
                    type = type.Substring(colon + 1);
                    if (framework)
                    {
                        var fid = _registrations[0].Find(type, ToPascal(name));
                        if (fid != 0) return fid;
                    }
                }
                var owner = (context as XmlAttributeSet)?.Owner;
                var id = owner?.Find(type, name) ?? 0;
                if (id != 0) return id;
                id = GetId(type, name);
                if (id != 0 || type != "id") return id;
                id = _nextGeneratedId++;
                _generatedIds[name] = id;
                return id;
            }
        }

        static string ToPascal(string name) =>
            string.Concat(name.Split('_').Select(p => p.Length == 0 ? p : char.ToUpperInvariant(p[0]) + p.Substring(1)));
    }
}
