// Stand-in for android.content.ISharedPreferences (Mono.Android binding): a working key/value
// store kept in memory and saved as a JSON file under the app's data folder, so a restart of the
// phone stand-in finds the values again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Runtime;
using Java.Interop;

namespace Android.Content
{
	[Register("android/content/SharedPreferences", "", "Android.Content.ISharedPreferencesInvoker")]
	public interface ISharedPreferences : IJavaObject, IJavaPeerable
	{
		bool Contains(string key);
		bool GetBoolean(string key, bool defValue);
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	[Register("android/content/SharedPreferences$Editor", "", "Android.Content.ISharedPreferencesEditorInvoker")]
	public interface ISharedPreferencesEditor : IJavaObject, IJavaPeerable
	{
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutString(string key, string value);
		bool Commit();
		void Apply();
	}

	/// <summary>One preferences file (values are bool, int, long, float or string).</summary>
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly string _path;
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public SharedPreferences(string path)
		{
			_path = path;
			if (!File.Exists(path))
				return;
			try
			{
				using var doc = JsonDocument.Parse(File.ReadAllText(path));
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					var type = p.Value.GetProperty("t").GetString();
					var v = p.Value.GetProperty("v");
					_values[p.Name] = type switch
					{
						"b" => v.GetBoolean(),
						"i" => v.GetInt32(),
						"l" => v.GetInt64(),
						"f" => v.GetSingle(),
						_ => (object)v.GetString(),
					};
				}
			}
			catch (Exception e) when (e is JsonException || e is IOException || e is KeyNotFoundException || e is InvalidOperationException)
			{
				// A damaged file reads as empty preferences, as Android does.
			}
		}

		public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }

		T Get<T>(string key, T defValue)
		{
			lock (_values)
			{
				if (!_values.TryGetValue(key, out var v))
					return defValue;
				return v is T t ? t : throw new InvalidCastException("Preference '" + key + "' is not a " + typeof(T).Name);
			}
		}

		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public ISharedPreferencesEditor Edit() => new Editor(this);

		void ApplyChanges(bool clear, Dictionary<string, object> changes)
		{
			lock (_values)
			{
				if (clear)
					_values.Clear();
				foreach (var kv in changes)
				{
					if (kv.Value == null) _values.Remove(kv.Key);
					else _values[kv.Key] = kv.Value;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(_path));
				var json = _values.ToDictionary(kv => kv.Key, kv => new Dictionary<string, object>
				{
					["t"] = kv.Value switch { bool _ => "b", int _ => "i", long _ => "l", float _ => "f", _ => "s" },
					["v"] = kv.Value,
				});
				File.WriteAllText(_path, JsonSerializer.Serialize(json));
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _owner;
			readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			bool _clear;

			public Editor(SharedPreferences owner) { _owner = owner; }

			ISharedPreferencesEditor Put(string key, object value) { _changes[key] = value; return this; }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

			public bool Commit()
			{
				try { _owner.ApplyChanges(_clear, _changes); }
				catch (IOException) { return false; }
				_changes.Clear();
				_clear = false;
				return true;
			}

			public void Apply() => Commit();
		}
	}
}
