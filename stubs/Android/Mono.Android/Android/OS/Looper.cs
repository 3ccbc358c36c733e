// Stand-in for android.os.Looper and Handler (Mono.Android binding): a real message loop for the
// UI thread. The thread that prepares or runs the main looper becomes the UI thread: it gets a
// SynchronizationContext that posts to the loop (so awaits come back to it, as on Android), and
// Handler.Post/PostDelayed queue actions that run on it in time order.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Looper", DoNotGenerateAcw = true)]
	public sealed class Looper : Java.Lang.Object
	{
		sealed class Entry
		{
			public long Due, Delay;
			public Handler Owner;
			public object Token;
			public Action Action;
		}

		static readonly Looper Main = new Looper();
		static readonly Stopwatch Clock = Stopwatch.StartNew();

		readonly object _lock = new object();
		readonly List<Entry> _queue = new List<Entry>();
		bool _quit;
		Thread _thread;

		Looper() { }

		public static Looper MainLooper => Main;

		/// <summary>A synchronization context that posts to the main looper.</summary>
		internal static SynchronizationContext MainSynchronizationContext { get; } = new LooperSynchronizationContext(new Handler(Main));

		/// <summary>The looper of the calling thread: the main looper on the UI thread, else null.</summary>
		public static Looper MyLooper() => Main.IsCurrentThread ? Main : null;

		internal static long Now => Clock.ElapsedMilliseconds;

		public bool IsCurrentThread => _thread == Thread.CurrentThread;

		/// <summary>The managed thread the loop runs on (null until one prepares or runs it).</summary>
		public Thread LoopThread => _thread;

		/// <summary>Makes the calling thread the UI thread.</summary>
		public static void PrepareMainLooper() => Main.Bind();

		/// <summary>Runs the main looper's queue on the calling thread until Quit is called.</summary>
		public static void Loop()
		{
			Main.Bind();
			Main.Run();
		}

		void Bind()
		{
			lock (_lock)
			{
				if (_thread != null && _thread != Thread.CurrentThread)
					throw new InvalidOperationException("The main looper already runs on thread " + _thread.ManagedThreadId);
				_thread = Thread.CurrentThread;
			}
			if (!(SynchronizationContext.Current is LooperSynchronizationContext))
				SynchronizationContext.SetSynchronizationContext(MainSynchronizationContext);
		}

		void Run()
		{
			while (true)
			{
				Entry next;
				lock (_lock)
				{
					while (true)
					{
						if (_quit)
						{
							// As on Android, what is still queued is dropped; the thread is no longer the UI thread.
							_quit = false;
							_queue.Clear();
							_thread = null;
							return;
						}
						var wait = _queue.Count == 0 ? Timeout.Infinite : (int)Math.Max(0, _queue[0].Due - Now);
						if (wait == 0)
							break;
						Monitor.Wait(_lock, wait);
					}
					next = _queue[0];
					_queue.RemoveAt(0);
				}
				next.Action();
			}
		}

		/// <summary>Nothing queued is due now, and no action posted with a delay under a second (a
		/// one-off wait, not a periodic timer's tick) is waiting (the phone stand-in's idle check).</summary>
		public bool IsIdle
		{
			get { lock (_lock) return !_queue.Exists(e => e.Due <= Now || e.Delay > 0 && e.Delay < 1000); }
		}

		/// <summary>Ends Loop after the action that runs now, dropping what is still queued.</summary>
		public void Quit()
		{
			lock (_lock)
			{
				_quit = true;
				Monitor.PulseAll(_lock);
			}
		}

		internal void Enqueue(Handler owner, object token, Action action, long delayMillis)
		{
			lock (_lock)
			{
				var entry = new Entry { Due = Now + Math.Max(0, delayMillis), Delay = delayMillis, Owner = owner, Token = token, Action = action };
				var i = _queue.Count;
				while (i > 0 && _queue[i - 1].Due > entry.Due)
					i--;
				_queue.Insert(i, entry);
				Monitor.PulseAll(_lock);
			}
		}

		sealed class LooperSynchronizationContext : SynchronizationContext
		{
			readonly Handler _handler;
			public LooperSynchronizationContext(Handler handler) { _handler = handler; }

			public override void Post(SendOrPostCallback d, object state) => _handler.Post(() => d(state));

			public override void Send(SendOrPostCallback d, object state)
			{
				if (_handler.Looper.IsCurrentThread)
				{
					d(state);
					return;
				}
				using var done = new ManualResetEventSlim();
				Exception error = null;
				_handler.Post(() =>
				{
					try { d(state); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				});
				done.Wait();
				if (error != null)
					throw new InvalidOperationException("A call sent to the UI thread failed", error);
			}

			public override SynchronizationContext CreateCopy() => this;
		}
	}

	[Register("android/os/Handler", DoNotGenerateAcw = true)]
	public class Handler : Java.Lang.Object
	{
		/// <summary>A handler on the calling thread's looper (the main looper when the thread has none).</summary>
		public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
		public Handler(Looper looper) { Looper = looper ?? throw new ArgumentNullException(nameof(looper)); }

		public Looper Looper { get; }

		public bool Post(Action action) => PostDelayed(action, 0);

		public bool PostDelayed(Action action, long delayMillis)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			Looper.Enqueue(this, action, action, delayMillis);
			return true;
		}
	}
}
