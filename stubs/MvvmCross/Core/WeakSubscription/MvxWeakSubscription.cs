// Stand-in for MvvmCross.WeakSubscription: a WeakSubscribe extension for named events. The handler's
// target is held weakly; disposing the returned token unsubscribes.
using System;
using System.ComponentModel;
using System.Reflection;

namespace MvvmCross.WeakSubscription
{
    public class MvxWeakEventSubscription<TSource, TEventArgs> : IDisposable where TSource : class
    {
        readonly WeakReference<TSource> _source;
        readonly WeakReference _target;
        readonly MethodInfo _method;
        readonly Delegate _handler;
        readonly EventInfo _event;
        bool _subscribed;

        public MvxWeakEventSubscription(TSource source, string eventName, Delegate targetEventHandler)
            : this(source, FindEvent(source, eventName), targetEventHandler)
        {
        }

        protected MvxWeakEventSubscription(TSource source, EventInfo sourceEvent, Delegate targetEventHandler)
        {
            _source = new WeakReference<TSource>(source);
            _event = sourceEvent;
            // MvvmCross rejects compiler-generated handlers, such as lambdas with closures, with
            // an ArgumentException, but this stub accepts them. Such a closure may be referenced
            // only through this weak reference, so it can be collected, and the next event then
            // unsubscribes instead of running the handler.
            _target = targetEventHandler.Target == null ? null : new WeakReference(targetEventHandler.Target);
            _method = targetEventHandler.Method;
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this,
                GetType().GetMethod(nameof(OnSourceEvent), BindingFlags.Instance | BindingFlags.NonPublic));
            _event.AddEventHandler(source, _handler);
            _subscribed = true;
        }

        static EventInfo FindEvent(TSource source, string eventName)
        {
            var type = source?.GetType() ?? throw new ArgumentNullException(nameof(source));
            var found = type.GetEvent(eventName) ?? typeof(TSource).GetEvent(eventName);
            if (found != null) return found;
            foreach (var iface in type.GetInterfaces())
            {
                found = iface.GetEvent(eventName);
                if (found != null) return found;
            }
            throw new ArgumentException($"Event {eventName} not found on {type}");
        }

        protected void OnSourceEvent(object sender, TEventArgs e)
        {
            object target = null;
            if (_target != null)
            {
                target = _target.Target;
                if (target == null) { Dispose(); return; }
            }
            _method.Invoke(target, new[] { sender, (object)e });
        }

        public void Dispose()
        {
            if (!_subscribed) return;
            _subscribed = false;
            if (_source.TryGetTarget(out var source)) _event.RemoveEventHandler(source, _handler);
        }
    }

    public class MvxWeakEventSubscription<TSource> : MvxWeakEventSubscription<TSource, EventArgs> where TSource : class
    {
        public MvxWeakEventSubscription(TSource source, string eventName, EventHandler targetEventHandler)
            : base(source, eventName, targetEventHandler) { }
    }

    public class MvxNotifyPropertyChangedEventSubscription : MvxWeakEventSubscription<INotifyPropertyChanged, PropertyChangedEventArgs>
    {
        public MvxNotifyPropertyChangedEventSubscription(INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> targetEventHandler)
            : base(source, nameof(INotifyPropertyChanged.PropertyChanged), targetEventHandler) { }
    }

    public static class MvxWeakSubscriptionExtensions
    {
        public static MvxNotifyPropertyChangedEventSubscription WeakSubscribe(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> eventHandler)
            => new MvxNotifyPropertyChangedEventSubscription(source, eventHandler);

        public static MvxWeakEventSubscription<TSource> WeakSubscribe<TSource>(this TSource source, string eventName, EventHandler eventHandler) where TSource : class
            => new MvxWeakEventSubscription<TSource>(source, eventName, eventHandler);
    }
}
