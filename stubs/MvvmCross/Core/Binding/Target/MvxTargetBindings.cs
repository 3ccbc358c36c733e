// Stand-in for MvvmCross.Binding.Bindings.Target: IMvxTargetBinding and its bases
// (MvxTargetBinding, MvxTargetBinding<TTarget,TValue>, MvxConvertingTargetBinding<TTarget,TValue>)
// plus the generic reflection bindings: a property (two-way when a "{Name}Changed" event
// exists) and an event that executes a bound ICommand (e.g. "Click").
using System;
using System.Reflection;
using System.Windows.Input;

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxBinding : IDisposable
    {
    }

    public interface IMvxUpdateableBinding : IMvxBinding
    {
        object DataContext { get; set; }
    }

    public abstract class MvxBinding : IMvxBinding
    {
        ~MvxBinding() { Dispose(false); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing) { }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public interface IMvxTargetBinding : IMvxBinding
    {
        Type TargetValueType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract class MvxTargetBinding : MvxBinding, IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) { Target = target; }

        /// <summary>
        /// MvvmCross's MvxTargetBinding keeps its target through a WeakReference, so a collected
        /// view reads as null there; this stub holds the target strongly, and Target only turns
        /// null once Dispose(true) clears it.
        /// </summary>
        protected object Target { get; private set; }

        public abstract Type TargetValueType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public abstract void SetValue(object value);

        public virtual void SubscribeToEvents() { }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        protected virtual void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing) Target = null;
            base.Dispose(isDisposing);
        }
    }

    public abstract class MvxTargetBinding<TTarget, TValue> : MvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target) : base(target) { }

        protected new TTarget Target => (TTarget)base.Target;

        public override Type TargetValueType => typeof(TValue);

        public override void SetValue(object value) => SetValue(value is TValue typed ? typed : (TValue)Extensions.MvxTypeExtensions.MakeSafeValue(typeof(TValue), value));

        protected abstract void SetValue(TValue value);

        protected virtual void FireValueChanged(TValue newValue) => base.FireValueChanged(newValue);
    }

    /// <summary>Skips the update once the target is gone; subclasses set the value on the live target.</summary>
    public abstract class MvxConvertingTargetBinding<TTarget, TValue> : MvxTargetBinding<TTarget, TValue> where TTarget : class
    {
        protected MvxConvertingTargetBinding(TTarget target) : base(target) { }

        /// <summary>
        /// As in MvvmCross, a null target skips the set. Unlike MvvmCross, this stub logs no
        /// warning and has no ShouldSkipSetValueForViewSpecificReasons hook for subclasses to veto
        /// an update.
        /// </summary>
        protected override void SetValue(TValue value)
        {
            var target = Target;
            if (target == null) return;
            SetValueImpl(target, value);
        }

        protected abstract void SetValueImpl(TTarget target, TValue value);
    }

    public class MvxPropertyInfoTargetBinding : MvxTargetBinding
    {
        readonly EventInfo _changedEvent;
        Delegate _changedHandler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target)
        {
            TargetPropertyInfo = targetPropertyInfo;
            _changedEvent = target.GetType().GetEvent(targetPropertyInfo.Name + "Changed");
        }

        public PropertyInfo TargetPropertyInfo { get; }

        public override Type TargetValueType => TargetPropertyInfo.PropertyType;

        public override MvxBindingMode DefaultMode => _changedEvent != null && TargetPropertyInfo.CanRead ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        public override void SetValue(object value)
        {
            if (Target != null && TargetPropertyInfo.CanWrite) TargetPropertyInfo.SetValue(Target, value);
        }

        public override void SubscribeToEvents()
        {
            if (_changedEvent == null || _changedHandler != null || Target == null) return;
            _changedHandler = MvxEventNameTargetBinding.CreateHandler(_changedEvent, this, typeof(MvxPropertyInfoTargetBinding), nameof(OnTargetChanged));
            _changedEvent.AddEventHandler(Target, _changedHandler);
        }

        void OnTargetChanged(object sender, EventArgs e)
        {
            if (Target != null) FireValueChanged(TargetPropertyInfo.GetValue(Target));
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _changedHandler != null && Target != null) _changedEvent.RemoveEventHandler(Target, _changedHandler);
            _changedHandler = null;
            base.Dispose(isDisposing);
        }
    }

    /// <summary>Executes the bound command (when it can execute) each time the target event fires.</summary>
    public class MvxEventNameTargetBinding : MvxTargetBinding
    {
        readonly EventInfo _event;
        readonly Delegate _handler;
        ICommand _command;

        public MvxEventNameTargetBinding(object target, string targetEventName) : base(target)
        {
            _event = target.GetType().GetEvent(targetEventName) ?? throw new ArgumentException($"Event {targetEventName} not found on {target.GetType()}");
            _handler = CreateHandler(_event, this, typeof(MvxEventNameTargetBinding), nameof(HandleEvent));
            _event.AddEventHandler(target, _handler);
        }

        public override Type TargetValueType => typeof(ICommand);

        public override void SetValue(object value) => _command = value as ICommand;

        void HandleEvent(object sender, EventArgs e)
        {
            var command = _command;
            // The command always gets null as its parameter here, whereas MvvmCross's
            // MvxEventNameTargetBinding can pass the event args instead when built with
            // useEventArgsAsCommandParameter.
            if (command != null && command.CanExecute(null)) command.Execute(null);
        }

        internal static Delegate CreateHandler(EventInfo eventInfo, object instance, Type declaringType, string methodName)
            => Delegate.CreateDelegate(eventInfo.EventHandlerType, instance,
                declaringType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public));

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null) _event.RemoveEventHandler(Target, _handler);
            base.Dispose(isDisposing);
        }
    }
}
