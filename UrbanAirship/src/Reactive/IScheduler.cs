/*
 * Declares a scheduler that takes a Java Runnable and returns a Subscription for it, with one
 * overload that also takes a long.
 */
namespace UrbanAirship.Reactive {
	/// <summary>
	/// Scheduler interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/reactive/Scheduler", "", "UrbanAirship.Reactive.ISchedulerInvoker")]
	public interface IScheduler : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Both overloads register under the same Java name, schedule, and are told apart only by
		/// their JNI signatures.
		/// </summary>
		[global::Android.Runtime.Register ("schedule", "(Ljava/lang/Runnable;)Lcom/urbanairship/reactive/Subscription;", "GetSchedule_Ljava_lang_Runnable_Handler:UrbanAirship.Reactive.ISchedulerInvoker, AirshipBindings.Android.Core")]
		global::UrbanAirship.Reactive.Subscription Schedule (global::Java.Lang.IRunnable p0);
		/// <summary>
		/// The J in this signature marks a Java long, which comes before the Runnable.
		/// </summary>
		[global::Android.Runtime.Register ("schedule", "(JLjava/lang/Runnable;)Lcom/urbanairship/reactive/Subscription;", "GetSchedule_JLjava_lang_Runnable_Handler:UrbanAirship.Reactive.ISchedulerInvoker, AirshipBindings.Android.Core")]
		global::UrbanAirship.Reactive.Subscription Schedule (long p0, global::Java.Lang.IRunnable p1);
	}
}
