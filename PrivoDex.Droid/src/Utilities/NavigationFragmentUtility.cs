/*
 * Builds, in code, a root view for screens that host a fragment under a themed toolbar.
 * CreateContentView stacks a toolbar and a fragment container vertically inside a white
 * LinearLayout. The toolbar colors come from the remote config's color theme at the moment the
 * view is built. The toolbar carries a shared tag so other code can find it in the view tree, and
 * GetToolbarHeight sets its minimum height from the current theme.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.Utilities;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters.Attributes;
using Xamarin.Essentials;
using App = Android.App.Application;
using AView = Android.Views.View;
using IColorTheme = PrivoDex.Core.ApiLib.Models.ValueObjects.IAppColorTheme;

namespace PrivoDex.Droid.Utilities
{
    public static class NavigationFragmentUtility
    {
        /// <summary>
        /// Evaluated on every access, so each built view uses whatever colors the remote config
        /// holds at that moment.
        /// </summary>
        private static IColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;
        /// <summary>
        /// One shared Java string instance used as the toolbar's tag; tag lookups such as
        /// FindViewWithTag can use it to find the toolbar again.
        /// </summary>
        public static readonly Java.Lang.Object NavigationToolbarTag = new Java.Lang.String("_NavigationToolbar");

        public static AView CreateContentView(Context context)
        {
            var rootLayout = new LinearLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Orientation = Android.Widget.Orientation.Vertical,
                Background = new ColorDrawable(global::Android.Graphics.Color.White)
            };

            // Uses the framework content id, so fragment transactions that target
            // Android.Resource.Id.Content land in this container.
            var fragmentContainer = new FrameLayout(context)
            {
                Id = global::Android.Resource.Id.Content
            };

            var toolbar = new AndroidX.AppCompat.Widget.Toolbar(context)
            {
                Tag = NavigationToolbarTag,
                Background = new ColorDrawable(Colors.AppPrimaryColor.ToPlatformColor()),
                Elevation = context.ConvertDpToPx(1)
            };

            toolbar.SetTitleTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());
            toolbar.SetSubtitleTextColor(Colors.AppPrimaryContrastColor.ToPlatformColor());
            toolbar.SetMinimumHeight(GetToolbarHeight(context));

            // Weight 1 with a MatchParent height makes the container fill all the vertical space
            // left below the toolbar.
            LinearLayout.LayoutParams contentParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 1f);
            // The toolbar wraps its content height and gets a 1dp bottom margin, truncated to
            // whole pixels by the int cast.
            LinearLayout.LayoutParams toolbarParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                BottomMargin = (int)context.ConvertDpToPx(1)
            };

            // The toolbar is added first, so it sits above the fragment container in the vertical
            // layout.
            rootLayout.AddView(toolbar, toolbarParams);
            rootLayout.AddView(fragmentContainer, contentParams);

            return rootLayout;
        }

        /// <summary>
        /// Resolves the theme's actionBarSize attribute to pixels, e.g. 56dp at density 3 gives
        /// 168px. If the theme does not define the attribute, the WrapContent constant is returned
        /// unchanged.
        /// </summary>
        private static int GetToolbarHeight(Context context)
        {
            int actionBarHeight = ViewGroup.LayoutParams.WrapContent;

            var typedValue = new TypedValue();
            if (context.Theme.ResolveAttribute(global::Android.Resource.Attribute.ActionBarSize, typedValue, true))
            {
                actionBarHeight = TypedValue.ComplexToDimensionPixelSize(typedValue.Data, context.Resources.DisplayMetrics);
            }

            return actionBarHeight;
        }
    }
}
