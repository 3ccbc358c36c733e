// Stand-in for org.json.JSONObject as bound by Mono.Android (the app only imports the namespace):
// a string-keyed map of values.
using Android.Runtime;

namespace Org.Json
{
	[Register("org/json/JSONObject", DoNotGenerateAcw = true)]
	public class JSONObject : Java.Lang.Object
	{
		public JSONObject() { }
	}
}
