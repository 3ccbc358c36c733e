/*
 * Binds a Color to a Button, one way, by applying a source-atop colour filter with that colour to
 * every compound drawable the button has.
 */
using Android.Widget;
using Android.Graphics;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    public class ButtonCompoundDrawableTintTargetBinding : MvxAndroidTargetBinding<Button, Color>
    {
        public ButtonCompoundDrawableTintTargetBinding(Button target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(Button target, Color value)
        {
            foreach(var drawable in target.GetCompoundDrawables())
            {
                // Compound drawable slots can be empty, so the null-conditional call skips them.
                drawable?.SetColorFilterSrcAtop(value, true);
            }
        }
    }
}
