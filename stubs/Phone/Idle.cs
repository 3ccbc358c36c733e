// Part of the phone stand-in: tells whether the app's background work is quiet, from the HTTP calls
// in flight (the HttpClient diagnostic events) and the thread pool's queued and running work.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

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

        /// <summary>No HTTP call in flight, no queued work and no more pool threads busy than the baseline.</summary>
        public static bool IsQuiet => Volatile.Read(ref _httpCalls) <= 0 && ThreadPool.PendingWorkItemCount == 0 && BusyThreads <= _baseline;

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
