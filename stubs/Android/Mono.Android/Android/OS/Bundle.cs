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
		protected BaseBundle(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool ContainsKey(string key) => key != null && Map.ContainsKey(key);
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
		public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
		public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
		public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
		public string[] GetStringArray(string key) => Read<string[]>(key, null);

		public void PutString(string key, string value) => Map[key] = value;
	}

	[Register("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed class Bundle : BaseBundle, IParcelable
	{
		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) foreach (var kv in b.Map) Map[kv.Key] = kv.Value; }
		Bundle(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public float GetFloat(string key, float defaultValue) => key != null && Map.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public Bundle GetBundle(string key) => key != null && Map.TryGetValue(key, out var v) ? v as Bundle : null;
		public Java.Lang.Object GetParcelable(string key) => key != null && Map.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
		public IParcelable[] GetParcelableArray(string key) => key != null && Map.TryGetValue(key, out var v) ? v as IParcelable[] : null;

		public void PutAll(Bundle bundle) { if (bundle != null) foreach (var kv in bundle.Map) Map[kv.Key] = kv.Value; }

		internal void PutObject(string key, object value) => Map[key] = value;
		internal object GetObject(string key) => key != null && Map.TryGetValue(key, out var v) ? v : null;
	}

	[Register("android/os/PersistableBundle", DoNotGenerateAcw = true)]
	public sealed class PersistableBundle : BaseBundle
	{
	}
}
