// Stand-in for small MvvmCross extension classes the Android code reaches through its own
// namespaces: MvvmCross.Platforms.Android.WeakSubscription.WeakSubscribe (forwards to the core weak
// subscription), the non-generic IEnumerable helpers of MvvmCross.Binding.Extensions used by list
// adapters.
using System;
using System.Collections;
using MvvmCross.WeakSubscription;

namespace MvvmCross.Platforms.Android.WeakSubscription
{
    public static class MvxAndroidWeakSubscriptionExtensions
    {
        /// <summary>Subscribes to the named event holding the handler's target weakly; dispose to unsubscribe.</summary>
        public static IDisposable WeakSubscribe<TSource>(this TSource source, string eventName, EventHandler eventHandler) where TSource : class
            => MvxWeakSubscriptionExtensions.WeakSubscribe(source, eventName, eventHandler);
    }
}

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        /// <summary>Number of items; 0 for null.</summary>
        public static int Count(this IEnumerable source)
        {
            if (source == null) return 0;
            if (source is ICollection collection) return collection.Count;
            var count = 0;
            var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext()) count++;
            (enumerator as IDisposable)?.Dispose();
            return count;
        }

        public static object ElementAt(this IEnumerable source, int position)
        {
            if (source is IList list) return position >= 0 && position < list.Count ? list[position] : null;
            var index = 0;
            foreach (var item in source ?? Array.Empty<object>())
                if (index++ == position) return item;
            return null;
        }
    }
}
