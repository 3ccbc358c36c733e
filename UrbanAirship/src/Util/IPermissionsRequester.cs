namespace UrbanAirship.Util {
	/// <summary>
	/// Permissions Requester interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/util/PermissionsRequester", "", "UrbanAirship.Util.IPermissionsRequesterInvoker")]
	public interface IPermissionsRequester : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Requests the given permissions.
		/// </summary>
		/// <param name="p0">The application context.</param>
		/// <param name="p1">List of permissions to request.</param>
		/// <return>An array of permissions constants.</return>
		[global::Android.Runtime.Register ("requestPermissions", "(Landroid/content/Context;Ljava/util/List;)[I", "GetRequestPermissions_Landroid_content_Context_Ljava_util_List_Handler:UrbanAirship.Util.IPermissionsRequesterInvoker, AirshipBindings.Android.Core")]
		int[] RequestPermissions (global::Android.Content.Context p0, global::System.Collections.Generic.IList<string> p1);
	}
}
