// Stand-in for android.os.Bundle and IParcelable (Mono.Android binding): a string-keyed map of
// values.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Java.Interop;

namespace Android.OS
{
	[Register("android/os/Parcelable", "", "Android.OS.IParcelableInvoker")]
	public interface IParcelable : IJavaObject, IJavaPeerable
	{
	}

	[Register("android/os/BaseBundle", DoNotGenerateAcw = true)]
	public class BaseBundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

		public BaseBundle() { }

		/// <summary>
		/// This stub hands back a copy of the keys, so removing from the returned collection leaves
		/// the bundle unchanged, unlike Android, whose keySet is a view backed by the bundle's map.
		/// </summary>
		public ICollection<string> KeySet() => Map.Keys.ToList();
		public void Remove(string key) { if (key != null) Map.Remove(key); }

		/// <summary>The value as a Java object (strings and numbers are boxed as Java values).</summary>
		public Java.Lang.Object Get(string key)
		{
			if (key == null || !Map.TryGetValue(key, out var v) || v == null)
				return null;
			switch (v)
			{
				case Java.Lang.Object o: return o;
				case string s: return new Java.Lang.String(s);
				case bool b: return new Java.Lang.Boolean(b);
				case int i: return new Java.Lang.Integer(i);
				case long l: return new Java.Lang.Long(l);
				case float f: return new Java.Lang.Float(f);
				case double d: return new Java.Lang.Double(d);
				default: return new Java.Lang.String(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		T Read<T>(string key, T defaultValue) => key != null && Map.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public string GetString(string key) => Read<string>(key, null);
		public int GetInt(string key, int defaultValue) => Read(key, defaultValue);

		public void PutString(string key, string value) => Map[key] = value;
	}

	[Register("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed class Bundle : BaseBundle, IParcelable
	{
		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) foreach (var kv in b.Map) Map[kv.Key] = kv.Value; }

		internal void PutObject(string key, object value) => Map[key] = value;
	}
}
