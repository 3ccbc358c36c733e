namespace UrbanAirship.Util {
	/// <summary>
	/// Interface for parsing Android compiled app configs.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/util/ConfigParser", "", "UrbanAirship.Util.IConfigParserInvoker")]
	public interface IConfigParser : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Gets the Config Parser count.
		/// </summary>
		/// <return>Number of keys in the config.</return>
		int Count {
			// Count gives the number of keys, so valid indexes for GetName run from 0 to Count
			// minus one; with an empty config Count is 0 and no index is valid.
			[global::Android.Runtime.Register ("getCount", "()I", "GetGetCountHandler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
			get;
		}

		/// <summary>
		/// Gets a boolean from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getBoolean", "(Ljava/lang/String;Z)Z", "GetGetBoolean_Ljava_lang_String_ZHandler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		bool GetBoolean (string p0, bool p1);

		/// <summary>
		/// Gets a color from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getColor", "(Ljava/lang/String;I)I", "GetGetColor_Ljava_lang_String_IHandler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		int GetColor (string p0, int p1);

		/// <summary>
		/// Gets a drawable resource ID from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getDrawableResourceId", "(Ljava/lang/String;)I", "GetGetDrawableResourceId_Ljava_lang_String_Handler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		int GetDrawableResourceId (string p0);

		/// <summary>
		/// Gets an int from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getInt", "(Ljava/lang/String;I)I", "GetGetInt_Ljava_lang_String_IHandler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		int GetInt (string p0, int p1);

		/// <summary>
		/// Gets a long from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getLong", "(Ljava/lang/String;J)J", "GetGetLong_Ljava_lang_String_JHandler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		long GetLong (string p0, long p1);

		/// <summary>
		/// Gets the name at the given index.
		/// </summary>
		[global::Android.Runtime.Register ("getName", "(I)Ljava/lang/String;", "GetGetName_IHandler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		string GetName (int p0);

		/// <summary>
		/// Gets a raw resource ID from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getRawResourceId", "(Ljava/lang/String;)I", "GetGetRawResourceId_Ljava_lang_String_Handler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		int GetRawResourceId (string p0);

		/// <summary>
		/// Gets a string from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getString", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetString_Ljava_lang_String_Handler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		string GetString (string p0);

		/// <summary>
		/// Gets a string from the config, returning a default value if the string is not found.
		/// </summary>
		[global::Android.Runtime.Register ("getString", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetString_Ljava_lang_String_Ljava_lang_String_Handler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		string GetString (string p0, string p1);

		/// <summary>
		/// Gets a string array resource from the config.
		/// </summary>
		[global::Android.Runtime.Register ("getStringArray", "(Ljava/lang/String;)[Ljava/lang/String;", "GetGetStringArray_Ljava_lang_String_Handler:UrbanAirship.Util.IConfigParserInvoker, AirshipBindings.Android.Core")]
		string[] GetStringArray (string p0);
	}
}
