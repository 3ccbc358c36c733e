using System;
using Android.Animation;
using Android.Runtime;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// Runs an action when an animation ends; a cancelled animation also ends, so the action runs
    /// then as well.
    /// </summary>
    public class AnimatorListener : AnimatorListenerAdapter
    {
        private readonly Action _onAnimationEnd;

        public AnimatorListener(Action onAnimationEnd)
        {
            _onAnimationEnd = onAnimationEnd;
        }

        protected AnimatorListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnAnimationEnd(Animator animation)
        {
            _onAnimationEnd?.Invoke();
        }
    }
}
