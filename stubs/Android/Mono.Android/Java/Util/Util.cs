// Stand-in for java.util.Locale and the java.util.concurrent types the bindings name.
using Android.Runtime;
using Java.Interop;

namespace Java.Util
{
	[Register("java/util/Locale", DoNotGenerateAcw = true)]
	public sealed class Locale : Java.Lang.Object
	{
	}
}

namespace Java.Util.Concurrent
{
	/// <summary>
	/// Mono.Android's TimeUnit offers static units such as Seconds and Milliseconds, but this one
	/// offers none.
	/// </summary>
	[Register("java/util/concurrent/TimeUnit", DoNotGenerateAcw = true)]
	public sealed class TimeUnit : Java.Lang.Object
	{
	}

	[Register("java/util/concurrent/Executor", "", "Java.Util.Concurrent.IExecutorInvoker")]
	public interface IExecutor : IJavaObject, IJavaPeerable
	{
	}

	[Register("java/util/concurrent/ExecutorService", "", "Java.Util.Concurrent.IExecutorServiceInvoker")]
	public interface IExecutorService : IExecutor
	{
	}

	[Register("java/util/concurrent/Future", "", "Java.Util.Concurrent.IFutureInvoker")]
	public interface IFuture : IJavaObject, IJavaPeerable
	{
		bool IsCancelled { get; }
		bool IsDone { get; }
		bool Cancel(bool mayInterruptIfRunning);
		Java.Lang.Object Get();
		Java.Lang.Object Get(long timeout, TimeUnit unit);
	}
}
