using System;
using Android.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace PrivoDex.Controls.Droid.Framework.Attributes
{
    /// <summary>
    /// Shows the fragment as a page of a ViewPager in the shown fragment of type
    /// FragmentHostViewType (or in the top activity). The pager may be named by its id resource
    /// name, which is turned into ViewPagerResourceId.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ViewPagerFragmentPresentationAttribute : MvxViewPagerFragmentPresentationAttribute
    {
        public ViewPagerFragmentPresentationAttribute(bool isCacheableFragment = false, string title = null,
            string viewPagerResourceName = null, Type activityHostViewModelType = null, bool addToBackStack = false,
            Type viewPagerFragmentHostType = null, bool smoothScroll = false, string popBackStackImmediateName = null)
        {
            IsCacheableFragment = isCacheableFragment;
            Title = title;
            ViewPagerResourceName = viewPagerResourceName;
            ActivityHostViewModelType = activityHostViewModelType;
            AddToBackStack = addToBackStack;
            FragmentHostViewType = viewPagerFragmentHostType;
            SmoothScroll = smoothScroll;
            PopBackStackImmediateName = popBackStackImmediateName;

            if (!string.IsNullOrEmpty(viewPagerResourceName) && Application.Context != null)
            {
                ViewPagerResourceId = Application.Context.Resources.GetIdentifier(viewPagerResourceName, "id", Application.Context.PackageName);
            }
        }

        public string ViewPagerResourceName { get; set; }

        /// <summary>
        /// Whether the pager scrolls smoothly to the new page.
        /// </summary>
        public bool SmoothScroll { get; set; }
    }
}
