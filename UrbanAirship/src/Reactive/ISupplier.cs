namespace UrbanAirship.Reactive {
	/// <summary>
	/// A value source for Observable.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/reactive/Supplier", "", "UrbanAirship.Reactive.ISupplierInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T" })]
	public interface ISupplier : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Returns the supplied value or throws an exception.
		/// </summary>
		[global::Android.Runtime.Register ("apply", "()Ljava/lang/Object;", "GetApplyHandler:UrbanAirship.Reactive.ISupplierInvoker, AirshipBindings.Android.Core")]
		global::Java.Lang.Object Apply ();
	}
}
