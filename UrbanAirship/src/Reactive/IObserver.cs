namespace UrbanAirship.Reactive {
	/// <summary>
	/// The observer interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/reactive/Observer", "", "UrbanAirship.Reactive.IObserverInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T" })]
	public interface IObserver : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Notifies the observer of a successful completion. The observer is no longer
		/// subscribed after calling onCompleted or onError.
		/// </summary>
		[global::Android.Runtime.Register ("onCompleted", "()V", "GetOnCompletedHandler:UrbanAirship.Reactive.IObserverInvoker, AirshipBindings.Android.Core")]
		void OnCompleted ();
		/// <summary>
		/// Notifies the observer of an error. The observer is no longer subscribed after calling
		/// onCompleted or onError.
		/// </summary>
		/// <param name="p0">The thrown exception.</param>
		[global::Android.Runtime.Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:UrbanAirship.Reactive.IObserverInvoker, AirshipBindings.Android.Core")]
		void OnError (global::Java.Lang.Exception p0);
		/// <summary>
		/// Called one or more times with a parameter that is an instance of the observable
		/// type.
		/// </summary>
		[global::Android.Runtime.Register ("onNext", "(Ljava/lang/Object;)V", "GetOnNext_Ljava_lang_Object_Handler:UrbanAirship.Reactive.IObserverInvoker, AirshipBindings.Android.Core")]
		void OnNext (global::Java.Lang.Object p0);
	}
}
