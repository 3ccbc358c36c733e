// Stand-in for Xamarin.Essentials (platform-neutral part): MainThread. Work goes through Dispatcher
// (the phone stand-in plugs in its UI thread, together with IsMainThreadCheck); without one it runs inline.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>Queues an action on the UI thread; null runs actions inline.</summary>
        public static Action<Action> Dispatcher { get; set; }

        /// <summary>Tells whether the calling thread is the UI thread; null means "yes" when no dispatcher is set.</summary>
        public static Func<bool> IsMainThreadCheck { get; set; }

        public static bool IsMainThread => IsMainThreadCheck?.Invoke() ?? Dispatcher == null;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread || Dispatcher == null) action();
            else Dispatcher(action);
        }
    }
}
