/*
 * Binds a pixel size to a view's layout width and height, one way.
 */
using Android.Util;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace PrivoDex.Droid.Framework
{
    /// <summary>
    /// Applies an Android Size as a view's layout width and height in pixels. SetValueImpl ignores
    /// a null Size. Otherwise it writes both values into the view's existing LayoutParams, or into
    /// a new ViewGroup.LayoutParams when the view has none, assigns them back and requests a layout
    /// pass so the parent measures the view again.
    /// </summary>
    public class ViewSizeTargetBinding : MvxAndroidTargetBinding<View, Size>
    {
        public ViewSizeTargetBinding(View target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        protected override void SetValueImpl(View target, Size value)
        {
            if (value == null)
            {
                return;
            }

            var layoutParameters = target.LayoutParameters ?? new ViewGroup.LayoutParams(value.Width, value.Height);
            layoutParameters.Width = value.Width;
            layoutParameters.Height = value.Height;
            target.LayoutParameters = layoutParameters;
            target.RequestLayout();
        }
    }
}
