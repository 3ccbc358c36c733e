/*
 * Shows the account settings menu as a tab inside the tab navigation page's view pager. After the
 * view is created, it sets the page title, the localized label for the admin selector item and
 * that item's icon.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;

namespace PrivoDex.Droid.Views
{
    [Register("AccountSettingsMenuPage")]
    [ViewPagerFragmentPresentation(false, null, "ViewPager", null, true, typeof(TabNavigationPage), false, null)]
    public class AccountSettingsMenuPage : PrivoDex.Controls.Droid.Controls.ContentFragment<AccountSettingsMenuViewModel>
    {
        public AccountSettingsMenuPage() : base(Resource.Layout.AccountSettingsMenuPage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        // Needed for Xamarin
        protected AccountSettingsMenuPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void SetupView()
        {
            // The menu item's icon is loaded by image path through the cached image view rather
            // than from a drawable resource.
            Title = LocalizationResources.AccountSettingsMenuItemTitle;
            FindViewById<TextView>(Resource.Id.AdminSelectorMenuItemTitle).Text = LocalizationResources.AccountSettingsSelectAdminMenuItemTitle;
            FindViewById<MvxCachedImageView>(Resource.Id.AdminSelectorMenuItemIcon).ImagePath = "adminselectormenuitem25.png";
        }
    }
}
