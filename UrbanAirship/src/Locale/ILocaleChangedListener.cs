namespace UrbanAirship.Locale {
	/// <summary>
	/// Listener for Locale changes.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/locale/LocaleChangedListener", "", "UrbanAirship.Locale.ILocaleChangedListenerInvoker")]
	public interface ILocaleChangedListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when the locale changes.
		/// 
		/// The new locale will be passed to the listener as an argument.
		/// </summary>
		[global::Android.Runtime.Register ("onLocaleChanged", "(Ljava/util/Locale;)V", "GetOnLocaleChanged_Ljava_util_Locale_Handler:UrbanAirship.Locale.ILocaleChangedListenerInvoker, AirshipBindings.Android.Core")]
		void OnLocaleChanged (global::Java.Util.Locale p0);
	}
}
