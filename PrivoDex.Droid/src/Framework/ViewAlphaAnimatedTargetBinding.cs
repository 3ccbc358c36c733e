/*
 * Binds an opacity to a view, one way, fading from the current alpha to the new one.
 */
using Android.Animation;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    public class ViewAlphaAnimatedTargetBinding : MvxAndroidTargetBinding<View, float>
    {
        private const long AnimationDuration = 300;

        public ViewAlphaAnimatedTargetBinding(View target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(View target, float value)
        {
            var animator = ObjectAnimator.OfFloat(target, "alpha", target.Alpha, value);
            animator.SetDuration(AnimationDuration);
            animator.Start();
        }
    }
}
