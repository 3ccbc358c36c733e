/*
 * Sets up the account settings page that lists selected admins and is shown as a tab inside the
 * tab navigation page's view pager. Once the view exists, it puts the localized title on the
 * select-admins button and tells the admin list which cell layout to use for each User item. The
 * list's data and the button's action are not wired here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;

namespace PrivoDex.Droid.Views
{
    [Register("AccountSettingsAdminListPage")]
    [ViewPagerFragmentPresentation(false, null, "ViewPager", null, true, typeof(TabNavigationPage), false, null)]
    public class AccountSettingsAdminListPage : PrivoDex.Controls.Droid.Controls.ContentFragment<AccountSettingsAdminListViewModel>
    {
        public AccountSettingsAdminListPage() : base(Resource.Layout.AccountSettingsAdminListPage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        private void SetupView()
        {
            var selectAdminsButton = FindViewById<Button>(Resource.Id.SelectAdminsButton);
            selectAdminsButton.Text = LocalizationResources.SelectAdminsButtonTitle;

            // The list control is this project's own ListView type, not Android's.
            var adminsListView = FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.AdminsListView);
            // Every User item in the list is drawn with the selected-admin cell layout. Items of
            // other types get no template from this call.
            adminsListView.RegisterViewCellTemplate(Resource.Layout.AccountSettingsSelectedAdminViewCell, typeof(User));
        }
    }
}
