/*
 * Declares the managed side of a Java two-argument function, registered so that calls to Apply map
 * onto the Java apply method through the named invoker type.
 */
namespace UrbanAirship.Reactive {
	/// <summary>
	/// Bi-function.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/reactive/BiFunction", "", "UrbanAirship.Reactive.IBiFunctionInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T", "U", "R" })]
	public interface IBiFunction : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		// The JNI signature takes two Objects and returns an Object, so both arguments and the
		// result are untyped Java objects here. T, U and R appear only as recorded Java type
		// parameters.
		[global::Android.Runtime.Register ("apply", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;", "GetApply_Ljava_lang_Object_Ljava_lang_Object_Handler:UrbanAirship.Reactive.IBiFunctionInvoker, AirshipBindings.Android.Core")]
		global::Java.Lang.Object Apply (global::Java.Lang.Object p0, global::Java.Lang.Object p1);
	}
}
