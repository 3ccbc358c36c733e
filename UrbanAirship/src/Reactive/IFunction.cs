namespace UrbanAirship.Reactive {
	/// <summary>
	/// Represents a function which accepts some input, applies a transformation, and returns the result.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/reactive/Function", "", "UrbanAirship.Reactive.IFunctionInvoker")]
	[global::Java.Interop.JavaTypeParameters (new string [] { "T", "R" })]
	public interface IFunction : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		// T and R are erased to Java.Lang.Object, so the input and the result must be cast by the
		// caller; a mismatched type surfaces only when the cast runs.
		[global::Android.Runtime.Register ("apply", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetApply_Ljava_lang_Object_Handler:UrbanAirship.Reactive.IFunctionInvoker, AirshipBindings.Android.Core")]
		global::Java.Lang.Object Apply (global::Java.Lang.Object p0);
	}
}
