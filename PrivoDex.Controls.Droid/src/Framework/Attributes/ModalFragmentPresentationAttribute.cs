using System;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace PrivoDex.Controls.Droid.Framework.Attributes
{
    /// <summary>
    /// Shows the fragment as the root screen of a modal navigation fragment. A presenter that does
    /// not know this attribute shows the fragment as a plain MvxFragmentPresentation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ModalFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        /// <param name="navigationIconResourceName">Drawable name of the modal's navigation icon
        /// (see Constants.ModalPresentationContainer); null for the default icon.</param>
        /// <param name="themeResourceName">Style name of the modal's window, e.g. one with its own
        /// animations; null for the default style.</param>
        public ModalFragmentPresentationAttribute(string navigationIconResourceName = null, string title = null,
            bool hidesNavigationIcon = false, Type activityHostViewModelType = null, Type fragmentHostViewType = null,
            string tag = null, string popBackStackImmediateName = null, string themeResourceName = null,
            bool addToBackStack = false)
        {
            NavigationIconResourceName = navigationIconResourceName;
            Title = title;
            HidesNavigationIcon = hidesNavigationIcon;
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentHostViewType = fragmentHostViewType;
            Tag = tag;
            PopBackStackImmediateName = popBackStackImmediateName;
            ThemeResourceName = themeResourceName;
            AddToBackStack = addToBackStack;
        }

        public string NavigationIconResourceName { get; set; }

        /// <summary>
        /// The modal toolbar's title until the shown screen sets its own.
        /// </summary>
        public string Title { get; set; }

        public bool HidesNavigationIcon { get; set; }

        public string ThemeResourceName { get; set; }
    }
}
