// Stand-in for org.json.JSONObject as bound by Mono.Android (the app only imports the namespace):
// a string-keyed map of values.
using System.Collections.Generic;
using Android.Runtime;

namespace Org.Json
{
	[Register("org/json/JSONObject", DoNotGenerateAcw = true)]
	public class JSONObject : Java.Lang.Object
	{
		readonly Dictionary<string, Java.Lang.Object> _values = new Dictionary<string, Java.Lang.Object>();

		public JSONObject() { }

		public int Length() => _values.Count;
		public bool Has(string name) => _values.ContainsKey(name);
		public Java.Lang.Object Opt(string name) => _values.TryGetValue(name, out var v) ? v : null;
		public JSONObject Put(string name, Java.Lang.Object value) { _values[name] = value; return this; }
	}
}
