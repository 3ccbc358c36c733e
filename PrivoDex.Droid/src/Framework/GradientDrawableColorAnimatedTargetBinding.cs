/*
 * Binds a fill colour to a GradientDrawable, one way. The colour is applied when the short
 * transition animation ends.
 */
using Android.Animation;
using Android.Graphics;
using Android.Graphics.Drawables;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    /// <summary>
    /// Sets a GradientDrawable's fill colour after a delay of AnimationDuration instead of blending
    /// it in. SetValueImpl starts a ValueAnimator from 0 to 1 whose values are never read, so it
    /// serves only as a timer. The nested ApplyColorOnEndListener holds the drawable and the colour
    /// captured at call time, and when the animation ends it calls SetColor with the ARGB int.
    /// </summary>
    public class GradientDrawableColorAnimatedTargetBinding : MvxAndroidTargetBinding<GradientDrawable, Color>
    {
        /// <summary>
        /// In milliseconds, as ValueAnimator.SetDuration takes it, so each bound colour shows 200
        /// ms after it arrives.
        /// </summary>
        private const long AnimationDuration = 200;

        public GradientDrawableColorAnimatedTargetBinding(GradientDrawable target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(GradientDrawable target, Color value)
        {
            var animator = ValueAnimator.OfFloat(0f, 1f);
            animator.SetDuration(AnimationDuration);
            // Each call builds its own animator and listener and nothing cancels an earlier one,
            // so every value bound in quick succession is still applied when its own timer ends.
            animator.AddListener(new ApplyColorOnEndListener(target, value));
            animator.Start();
        }

        private class ApplyColorOnEndListener : AnimatorListenerAdapter
        {
            private readonly GradientDrawable _drawable;
            private readonly Color _color;

            public ApplyColorOnEndListener(GradientDrawable drawable, Color color)
            {
                _drawable = drawable;
                _color = color;
            }

            public override void OnAnimationEnd(Animator animation)
            {
                // ToArgb packs the colour into the int that SetColor takes.
                _drawable.SetColor(_color.ToArgb());
            }
        }
    }
}
