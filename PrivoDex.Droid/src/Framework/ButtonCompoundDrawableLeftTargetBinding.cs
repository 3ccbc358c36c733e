/*
 * Binds a drawable resource id to a Button, one way, as its left (start) compound drawable; the
 * other compound drawables stay as they are and 0 removes the left one.
 */
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    public class ButtonCompoundDrawableLeftTargetBinding : MvxAndroidTargetBinding<Button, int>
    {
        public ButtonCompoundDrawableLeftTargetBinding(Button target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(Button target, int value)
        {
            var drawables = target.GetCompoundDrawables();
            var left = value == 0 ? null : target.Context.GetDrawable(value);
            target.SetCompoundDrawablesWithIntrinsicBounds(left, drawables[1], drawables[2], drawables[3]);
        }
    }
}
