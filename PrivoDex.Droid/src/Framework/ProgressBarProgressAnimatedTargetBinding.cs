/*
 * Binds a progress value to a ProgressBar, one way, animating the bar to the new value.
 */
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    public class ProgressBarProgressAnimatedTargetBinding : MvxAndroidTargetBinding<ProgressBar, int>
    {
        public ProgressBarProgressAnimatedTargetBinding(ProgressBar target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(ProgressBar target, int value)
        {
            target.SetProgress(value, true);
        }
    }
}
