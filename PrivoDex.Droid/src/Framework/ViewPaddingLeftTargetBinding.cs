/*
 * Binds a pixel value to a view's left (start) padding, one way; the other paddings stay as they
 * are.
 */
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    public class ViewPaddingLeftTargetBinding : MvxAndroidTargetBinding<View, int>
    {
        public ViewPaddingLeftTargetBinding(View target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(View target, int value)
        {
            target.SetPadding(value, target.PaddingTop, target.PaddingRight, target.PaddingBottom);
        }
    }
}
