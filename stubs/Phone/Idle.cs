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
        static int _httpCalls, _watching;

        public static void Watch()
        {
            if (Interlocked.Exchange(ref _watching, 1) == 1) return;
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

        /// <summary>No HTTP call in flight, no queued work and no pool thread busy but the caller.</summary>
        public static bool IsQuiet
        {
            get
            {
                ThreadPool.GetMaxThreads(out var max, out _);
                ThreadPool.GetAvailableThreads(out var available, out _);
                var busy = max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
                return Volatile.Read(ref _httpCalls) <= 0 && ThreadPool.PendingWorkItemCount == 0 && busy <= 0;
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
