namespace UrbanAirship.Json {
	/// <summary>
	/// Interface for serializing classes to a JSON.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/json/JsonSerializable", "", "UrbanAirship.Json.IJsonSerializableInvoker")]
	public interface IJsonSerializable : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Writes the object as a {@code JsonValue}.
		/// </summary>
		/// <returns>The class as a JSON.</returns>
		[global::Android.Runtime.Register ("toJsonValue", "()Lcom/urbanairship/json/JsonValue;", "GetToJsonValueHandler:UrbanAirship.Json.IJsonSerializableInvoker, AirshipBindings.Android.Core")]
		global::UrbanAirship.Json.JsonValue ToJsonValue ();
	}
}
