using System;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace PrivoDex.Controls.Droid.Framework.Attributes
{
    /// <summary>
    /// Shows the fragment as the activity's root screen. The back stack is cleared first, popped
    /// with PopBackStackImmediateFlag (backStackType).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RootFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public RootFragmentPresentationAttribute(RootPresentationOptions rootPresentationOption = RootPresentationOptions.ClearTopAndRoot,
            MvxPopBackStack backStackType = MvxPopBackStack.Inclusive)
        {
            RootPresentationOption = rootPresentationOption;
            PopBackStackImmediateFlag = backStackType;
        }

        public RootPresentationOptions RootPresentationOption { get; set; }
    }
}
