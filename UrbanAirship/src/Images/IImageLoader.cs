namespace UrbanAirship.Images {
	/// <summary>
	/// ImageLoader interface for sharing an image loading abstraction between multiple libraries.
	/// 
	/// ImageLoader defines a minimal API to make it easy to be replaced.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/images/ImageLoader", "", "UrbanAirship.Images.IImageLoaderInvoker")]
	public interface IImageLoader : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Loads an image into the given ImageView.
		/// </summary>
		/// <param name="p0">The application context.</param>
		/// <param name="p1">ImageView to load the image into.</param>
		/// <param name="p2">The image request options.</param>
		[global::Android.Runtime.Register ("load", "(Landroid/content/Context;Landroid/widget/ImageView;Lcom/urbanairship/images/ImageRequestOptions;)V", "GetLoad_Landroid_content_Context_Landroid_widget_ImageView_Lcom_urbanairship_images_ImageRequestOptions_Handler:UrbanAirship.Images.IImageLoaderInvoker, AirshipBindings.Android.Core")]
		void Load (global::Android.Content.Context p0, global::Android.Widget.ImageView p1, global::UrbanAirship.Images.ImageRequestOptions p2);
	}
}
