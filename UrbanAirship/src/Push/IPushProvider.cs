namespace UrbanAirship.Push {
	/// <summary>
	/// Push provider interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/push/PushProvider", "", "UrbanAirship.Push.IPushProviderInvoker")]
	public interface IPushProvider : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Gets the delivery type.
		/// </summary>
		string DeliveryType {
			// The getter is bound to the Java method getDeliveryType, so renaming the property
			// keeps the binding working but changing the Register name or signature breaks the
			// call into Java.
			[global::Android.Runtime.Register ("getDeliveryType", "()Ljava/lang/String;", "GetGetDeliveryTypeHandler:UrbanAirship.Push.IPushProviderInvoker, AirshipBindings.Android.Core")]
			get;
		}

		/// <summary>
		/// Gets the platform constant.
		/// </summary>
		int Platform {
			// Returns a raw Java int with no managed enum, so the value must be compared against
			// the SDK's own platform constants rather than assumed meaningful on its own.
			[global::Android.Runtime.Register ("getPlatform", "()I", "GetGetPlatformHandler:UrbanAirship.Push.IPushProviderInvoker, AirshipBindings.Android.Core")]
			get;
		}

		/// <summary>
		/// Gets the push registration token. Can return `null` if the provider fails to get a token.
		/// </summary>
		/// <param name="p0">The application context.</param>
		/// <return>The registration token or `null`.</return>
		[global::Android.Runtime.Register ("getRegistrationToken", "(Landroid/content/Context;)Ljava/lang/String;", "GetGetRegistrationToken_Landroid_content_Context_Handler:UrbanAirship.Push.IPushProviderInvoker, AirshipBindings.Android.Core")]
		string GetRegistrationToken (global::Android.Content.Context p0);

		/// <summary>
		/// Returns true if the provider available on the device.
		/// </summary>
		/// <param name="p0">The application context.</param>
		/// <return>{@code true} if the platform is available on the device.</return>
		[global::Android.Runtime.Register ("isAvailable", "(Landroid/content/Context;)Z", "GetIsAvailable_Landroid_content_Context_Handler:UrbanAirship.Push.IPushProviderInvoker, AirshipBindings.Android.Core")]
		bool IsAvailable (global::Android.Content.Context p0);

		/// <summary>
		/// Return true if the push provider is supported by the platform, otherwise returns false.
		/// </summary>
		/// <param name="p0">The application context.</param>
		/// <return>{@code true} if the platform is supported, otherwise {@code false}.</return>
		[global::Android.Runtime.Register ("isSupported", "(Landroid/content/Context;)Z", "GetIsSupported_Landroid_content_Context_Handler:UrbanAirship.Push.IPushProviderInvoker, AirshipBindings.Android.Core")]
		bool IsSupported (global::Android.Content.Context p0);
	}
}
