// Stand-in for the Realm .NET SDK: the in-process store behind every Realm handle on one file.
// Objects are kept per type; the file is JSON: { "schemaVersion": n, "objects": { "Full.TypeName":
// [ { "Property": value, ... } ] } }, where a link to another object holds that object's primary key
// (or its position, for types without one). Types are read from the file when first used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms.Exceptions;

namespace Realms
{
    internal sealed class RealmStore
    {
        private static readonly Dictionary<string, RealmStore> Stores = new Dictionary<string, RealmStore>();
        private static readonly object NullKey = new object();

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Double,
        });

        /// <summary>Guards the object lists; taken briefly by every read and change.</summary>
        public readonly object Sync = new object();

        /// <summary>Held for the whole of a write transaction.</summary>
        public readonly SemaphoreSlim WriteGate = new SemaphoreSlim(1, 1);

        private readonly string _path;
        private readonly Dictionary<string, JArray> _unread = new Dictionary<string, JArray>();
        private readonly Dictionary<Type, Table> _tables = new Dictionary<Type, Table>();
        private ulong _schemaVersion;

        private RealmStore(string path, ulong schemaVersion)
        {
            _path = path;
            // The schemaVersion stored in the file is never read and no migration runs, so
            // properties added or retyped since the file was saved keep their defaults; Realm
            // instead requires a migration, or throws, when the schema on disk differs.
            _schemaVersion = schemaVersion;
            if (!File.Exists(path)) return;

            try
            {
                using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
                {
                    // A file in Realm's own binary format does not parse as JSON here, so it
                    // surfaces as RealmFileAccessErrorException, unlike Realm, which opens it.
                    var root = JObject.Load(reader);
                    if (root["objects"] is JObject objects)
                        foreach (var pair in objects)
                            if (pair.Value is JArray array) _unread[pair.Key] = array;
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                throw new RealmFileAccessErrorException($"Unable to open a realm at path '{path}': {e.Message}", e);
            }
        }

        public static RealmStore Open(RealmConfiguration config)
        {
            lock (Stores)
            {
                if (!Stores.TryGetValue(config.DatabasePath, out var store))
                {
                    store = new RealmStore(config.DatabasePath, config.SchemaVersion);
                    Stores[config.DatabasePath] = store;
                }

                // A handle opened with a lower SchemaVersion than an earlier one keeps the higher
                // version without failing, unlike Realm, which rejects a version below the one
                // already stored.
                store._schemaVersion = Math.Max(store._schemaVersion, config.SchemaVersion);
                return store;
            }
        }

        public IEnumerable<RealmObject> Items(Type type) => GetTable(type).Items;

        public RealmObject Find(Type type, object key)
        {
            var table = GetTable(type);
            // A type without a primary key throws ArgumentException in this stub, where Realm
            // throws RealmClassLacksPrimaryKeyException.
            if (table.Key == null) throw new ArgumentException($"{type.Name} has no primary key.");
            return table.ByKey.TryGetValue(NormKey(key), out var found) ? found : null;
        }

        public RealmObject Add(RealmObject obj, bool update, List<Action> undo)
        {
            if (obj.Store == this) return obj;
            if (obj.Store != null) throw new ArgumentException("The object is managed by another Realm.");

            var table = GetTable(obj.GetType());
            foreach (var link in table.Links)
                if (link.GetValue(obj) is RealmObject target && target.Store != this)
                {
                    var managed = Add(target, update, undo);
                    if (managed != target) link.SetValue(obj, managed);
                }

            if (table.Key != null)
            {
                var key = NormKey(table.Key.GetValue(obj));
                if (table.ByKey.TryGetValue(key, out var existing))
                {
                    if (!update)
                        throw new RealmDuplicatePrimaryKeyValueException(
                            $"An object of type {table.Type.Name} with primary key '{table.Key.GetValue(obj)}' already exists.");

                    var before = table.Props.Select(p => p.GetValue(existing)).ToArray();
                    undo.Add(() => { for (var i = 0; i < before.Length; i++) table.Props[i].SetValue(existing, before[i]); });
                    foreach (var prop in table.Props) prop.SetValue(existing, prop.GetValue(obj));
                    return existing;
                }
            }

            table.Insert(obj, table.Items.Count);
            obj.Store = this;
            undo.Add(() => { table.Detach(obj); obj.Store = null; });
            return obj;
        }

        public void Remove(RealmObject obj, List<Action> undo)
        {
            var table = GetTable(obj.GetType());
            var index = table.Items.IndexOf(obj);
            table.Detach(obj);
            obj.Store = null;
            obj.WasRemoved = true;
            undo.Add(() => { table.Insert(obj, index); obj.Store = this; obj.WasRemoved = false; });

            // Links to a removed object become null, as on the device.
            foreach (var other in _tables.Values)
            foreach (var link in other.Links.Where(l => l.PropertyType.IsInstanceOfType(obj)))
            foreach (var item in other.Items.Where(i => link.GetValue(i) == obj))
            {
                link.SetValue(item, null);
                undo.Add(() => link.SetValue(item, obj));
            }
        }

        public void RemoveAll(Type type, List<Action> undo)
        {
            foreach (var obj in GetTable(type).Items.ToList()) Remove(obj, undo);
        }

        public void RemoveEverything(List<Action> undo)
        {
            var unread = _unread.ToList();
            _unread.Clear();
            undo.Add(() => { foreach (var pair in unread) _unread[pair.Key] = pair.Value; });

            foreach (var table in _tables.Values.ToList())
            {
                var items = table.Items.ToList();
                foreach (var obj in items)
                {
                    table.Detach(obj);
                    obj.Store = null;
                    obj.WasRemoved = true;
                }

                undo.Add(() =>
                {
                    foreach (var obj in items)
                    {
                        table.Insert(obj, table.Items.Count);
                        obj.Store = this;
                        obj.WasRemoved = false;
                    }
                });
            }
        }

        /// <summary>Writes the whole store to its file (through a temporary file, so a crash leaves the
        /// old or the new content).</summary>
        public void Save()
        {
            var objects = new JObject();
            foreach (var pair in _unread) objects[pair.Key] = pair.Value;
            foreach (var table in _tables.Values)
            {
                var array = new JArray();
                foreach (var item in table.Items)
                {
                    var json = new JObject();
                    foreach (var prop in table.Props) json[prop.Name] = ToJson(table, prop, prop.GetValue(item));
                    array.Add(json);
                }

                objects[table.Type.FullName] = array;
            }

            var root = new JObject { ["schemaVersion"] = _schemaVersion, ["objects"] = objects };
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            var temp = _path + ".tmp";
            File.WriteAllText(temp, root.ToString(Formatting.None));
            File.Move(temp, _path, true);
        }

        private JToken ToJson(Table table, PropertyInfo prop, object value)
        {
            if (value == null) return JValue.CreateNull();
            if (!table.Links.Contains(prop)) return JToken.FromObject(value, Serializer);

            var target = GetTable(value.GetType());
            return target.Key != null
                ? JToken.FromObject(target.Key.GetValue(value), Serializer)
                : new JValue(target.Items.IndexOf((RealmObject)value));
        }

        private Table GetTable(Type type)
        {
            if (_tables.TryGetValue(type, out var table)) return table;

            table = new Table(type);
            _tables[type] = table;
            if (!_unread.Remove(type.FullName, out var array)) return table;

            var links = new List<(RealmObject Item, PropertyInfo Link, JToken Value)>();
            foreach (var json in array.OfType<JObject>())
            {
                var obj = (RealmObject)Activator.CreateInstance(type, true);
                foreach (var prop in table.Props)
                {
                    if (!json.TryGetValue(prop.Name, out var value) || value.Type == JTokenType.Null) continue;
                    if (table.Links.Contains(prop))
                    {
                        links.Add((obj, prop, value));
                        continue;
                    }

                    try
                    {
                        prop.SetValue(obj, value.ToObject(prop.PropertyType, Serializer));
                    }
                    catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException)
                    {
                        // A value saved under an older shape of the class is left at its default.
                    }
                }

                table.Insert(obj, table.Items.Count);
                obj.Store = this;
            }

            foreach (var (item, link, value) in links)
            {
                var target = GetTable(link.PropertyType);
                RealmObject found = null;
                if (target.Key != null)
                    target.ByKey.TryGetValue(NormKey(value.ToObject(target.Key.PropertyType, Serializer)), out found);
                else if (value.Type == JTokenType.Integer && (int)value >= 0 && (int)value < target.Items.Count)
                    found = target.Items[(int)value];
                link.SetValue(item, found);
            }

            return table;
        }

        private static object NormKey(object key)
        {
            switch (key)
            {
                case null: return NullKey;
                case string _:
                case Guid _: return key;
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                case char _: return Convert.ToInt64(key);
                default: return key;
            }
        }

        private sealed class Table
        {
            public readonly Type Type;
            public readonly List<PropertyInfo> Props;
            public readonly HashSet<PropertyInfo> Links;
            public readonly PropertyInfo Key;
            public readonly List<RealmObject> Items = new List<RealmObject>();
            public readonly Dictionary<object, RealmObject> ByKey = new Dictionary<object, RealmObject>();

            public Table(Type type)
            {
                Type = type;
                Props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                                && p.DeclaringType != typeof(RealmObject)
                                && p.GetCustomAttribute<IgnoredAttribute>() == null)
                    .ToList();
                Links = new HashSet<PropertyInfo>(Props.Where(p => typeof(RealmObject).IsAssignableFrom(p.PropertyType)));
                Key = Props.FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);
            }

            public void Insert(RealmObject obj, int index)
            {
                Items.Insert(Math.Min(index, Items.Count), obj);
                if (Key != null) ByKey[NormKey(Key.GetValue(obj))] = obj;
            }

            public void Detach(RealmObject obj)
            {
                Items.Remove(obj);
                if (Key != null) ByKey.Remove(NormKey(Key.GetValue(obj)));
            }
        }
    }
}
