// Stand-in for android.animation: animators jump to their end values when started and report
// start and end to their listeners at once.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Android.Animation
{
    [Register("android/animation/Animator")]
    public abstract class Animator : Java.Lang.Object
    {
        readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();
        protected Animator() { }

        public virtual long Duration { get; protected set; } = 300;
        public virtual Animator SetDuration(long duration) { Duration = duration; return this; }
        public bool IsRunning { get; private set; }
        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);

        public virtual void Start()
        {
            IsRunning = true;
            foreach (var l in _listeners.ToArray()) l.OnAnimationStart(this);
            ApplyEnd();
            IsRunning = false;
            foreach (var l in _listeners.ToArray()) l.OnAnimationEnd(this);
        }
        protected virtual void ApplyEnd() { }

        [Register("android/animation/Animator$AnimatorListener", DoNotGenerateAcw = true)]
        public interface IAnimatorListener
        {
            void OnAnimationStart(Animator animation);
            /// <summary>
            /// Android's listener interface also has OnAnimationCancel and OnAnimationRepeat; this
            /// stub declares only these two.
            /// </summary>
            void OnAnimationEnd(Animator animation);
        }
    }

    [Register("android/animation/AnimatorListenerAdapter")]
    public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
    {
        protected AnimatorListenerAdapter() { }
        protected AnimatorListenerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void OnAnimationStart(Animator animation) { }
        public virtual void OnAnimationEnd(Animator animation) { }
    }

    [Register("android/animation/ValueAnimator")]
    public class ValueAnimator : Animator
    {
        public ValueAnimator() { }
        public float[] FloatValues { get; protected set; } = Array.Empty<float>();
        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { FloatValues = values };
        public new ValueAnimator SetDuration(long duration) { base.SetDuration(duration); return this; }
    }

    [Register("android/animation/ObjectAnimator")]
    public sealed class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object _target;
        string _propertyName;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) =>
            new ObjectAnimator { _target = target, _propertyName = propertyName, FloatValues = values };
        public new ObjectAnimator SetDuration(long duration) { base.SetDuration(duration); return this; }

        /// <summary>Sets the target's property (e.g. "alpha" → Alpha) to the last value.</summary>
        protected override void ApplyEnd()
        {
            // Android calls the target's setter on each frame; here only a public writable float
            // .NET property gets the last value, once, and anything else is skipped silently.
            if (_target == null || string.IsNullOrEmpty(_propertyName) || FloatValues.Length == 0) return;
            var name = char.ToUpperInvariant(_propertyName[0]) + _propertyName.Substring(1);
            var p = _target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.CanWrite && p.PropertyType == typeof(float))
                p.SetValue(_target, FloatValues[FloatValues.Length - 1]);
        }
    }

    /// <summary>
    /// Empty here; Android's class holds an animator for each view state.
    /// </summary>
    [Register("android/animation/StateListAnimator")]
    public class StateListAnimator : Java.Lang.Object
    {
    }
}
