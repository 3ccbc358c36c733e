// Stand-in for small MvvmCross.Base types: IMvxDataConsumer, MvxValueEventArgs<T> and the
// EventHandler Raise extensions.
using System;

namespace MvvmCross.Base
{
    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }

    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value) { Value = value; }
        public T Value { get; }
    }

    public static class MvxEventHandlerExtensions
    {
        public static void Raise(this EventHandler eventHandler, object sender)
            => eventHandler?.Invoke(sender, EventArgs.Empty);

        public static void Raise<T>(this EventHandler<MvxValueEventArgs<T>> eventHandler, object sender, T value)
            => eventHandler?.Invoke(sender, new MvxValueEventArgs<T>(value));
    }
}
