// Stand-in for java.util.Locale and the java.util.concurrent types the bindings name.
using System.Globalization;
using Android.Runtime;
using Java.Interop;

namespace Java.Util
{
	[Register("java/util/Locale", DoNotGenerateAcw = true)]
	public sealed class Locale : Java.Lang.Object
	{
		readonly CultureInfo _culture;
		Locale(CultureInfo culture) { _culture = culture; }

		public static Locale Default => new Locale(CultureInfo.CurrentCulture);
		public string Country => _culture.Name.Contains('-') ? _culture.Name.Substring(_culture.Name.IndexOf('-') + 1) : string.Empty;
		public override string ToString() => _culture.Name.Replace('-', '_');
	}
}

namespace Java.Util.Concurrent
{
	[Register("java/util/concurrent/TimeUnit", DoNotGenerateAcw = true)]
	public sealed class TimeUnit : Java.Lang.Object
	{
		readonly long _nanos;
		TimeUnit(long nanos) { _nanos = nanos; }

		public static TimeUnit Seconds { get; } = new TimeUnit(1_000_000_000);
		public static TimeUnit Days { get; } = new TimeUnit(86_400_000_000_000);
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
