// Part of the phone stand-in: tells whether the app's background work is quiet, from the HTTP calls
// in flight (the HttpClient diagnostic events), the thread pool's queued and running work, and the
// short one-off timers it waits on (read from the runtime's timer queues).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Phone
{
    static class Idle
    {
        static int _httpCalls, _watching, _baseline;

        /// <summary>Starts counting HTTP calls; pool threads busy before the app starts (a test
        /// runner's, say) are taken as the baseline.</summary>
        public static void Watch()
        {
            if (Interlocked.Exchange(ref _watching, 1) == 1) return;
            _baseline = int.MaxValue;
            for (int i = 0; i < 5; i++, Thread.Sleep(20))
                _baseline = Math.Min(_baseline, BusyThreads);
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref _httpCalls);
                        else if (e.Key.EndsWith("HttpRequestOut.Stop")) Interlocked.Decrement(ref _httpCalls);
                    }), name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }));
        }

        /// <summary>No HTTP call in flight, no queued work, no more pool threads busy than the baseline
        /// and no short one-off timer waiting.</summary>
        public static bool IsQuiet => Volatile.Read(ref _httpCalls) <= 0 && ThreadPool.PendingWorkItemCount == 0 && BusyThreads <= _baseline && !ShortTimerWaits();

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;
        static readonly Type TimerQueue = typeof(Timer).Assembly.GetType("System.Threading.TimerQueue"), QueueTimer = typeof(Timer).Assembly.GetType("System.Threading.TimerQueueTimer");
        static readonly FieldInfo Short = TimerQueue.GetField("_shortTimers", Fields), Long = TimerQueue.GetField("_longTimers", Fields),
            Next = QueueTimer.GetField("_next", Fields), Due = QueueTimer.GetField("_dueTime", Fields), Period = QueueTimer.GetField("_period", Fields),
            State = QueueTimer.GetField("_state", Fields), Continuation = typeof(Task).GetField("m_continuationObject", Fields);

        /// <summary>Whether a one-off timer of a second or less waits to fire (an awaited delay, such as a
        /// search box's pause before it filters, or a poll's next try); periodic timers and the
        /// runtime's own waits (a test host's watch on its parent process) don't count.</summary>
        static bool ShortTimerWaits()
        {
            foreach (var queue in (Array)TimerQueue.GetProperty("Instances", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null))
                lock ((Lock)TimerQueue.GetProperty("SharedLock", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(queue))
                    foreach (var list in new[] { Short, Long })
                        for (var timer = list.GetValue(queue); timer != null; timer = Next.GetValue(timer))
                            if ((uint)Period.GetValue(timer) == uint.MaxValue && (uint)Due.GetValue(timer) <= 1000 && !Runtimes(State.GetValue(timer)))
                                return true;
            return false;
        }

        /// <summary>Whether the code awaiting a delay is the runtime's (its async method's type, the
        /// last type argument of the awaiting box, is in a System assembly).</summary>
        static bool Runtimes(object timerState)
        {
            var awaiting = timerState is Task delay ? Continuation.GetValue(delay)?.GetType() : null;
            var method = awaiting != null && awaiting.IsGenericType ? awaiting.GetGenericArguments()[^1] : null;
            return method != null && method.Assembly.GetName().Name.StartsWith("System.");
        }

        /// <summary>Pool threads running work, not counting the caller.</summary>
        static int BusyThreads
        {
            get
            {
                ThreadPool.GetMaxThreads(out var max, out _);
                ThreadPool.GetAvailableThreads(out var available, out _);
                return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
            }
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> _next;
            public Observer(Action<T> next) { _next = next; }
            public void OnNext(T value) => _next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}
