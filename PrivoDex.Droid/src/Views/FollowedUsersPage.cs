/*
 * Shows the list of followed users as a page inside the ViewPager of TabNavigationPage. The
 * override of SetupView adds this page's title, empty-list text, separator and User cell layout to
 * the base list setup, then binds the view model. The bindings cover the items, the empty
 * message's visibility, pull-to-refresh state and command, and item taps.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Binding.BindingContext;
using Xamarin.Essentials;
using ListView = PrivoDex.Droid.Controls.ListView;

namespace PrivoDex.Droid.Views
{
	using PrivoDex.Controls.Droid.Framework.Attributes;
    using Android.Runtime;
    using Android.Views;

    /// <summary>
    /// The attribute places this fragment as a pager page hosted by TabNavigationPage instead of as
    /// a stand-alone screen.
    /// </summary>
    [ViewPagerFragmentPresentationAttribute(viewPagerFragmentHostType: typeof(TabNavigationPage))]
	[Register(nameof(FollowedUsersPage))]
	public class FollowedUsersPage : ListViewFragment<FollowedUsersViewModel>
	{
		public FollowedUsersPage()
		{
		}

    protected override void SetupView()
        {
            // The base setup runs first, so ListView, EmptyListLabel and RefreshControl exist
            // before they are configured here.
            base.SetupView();
            var separator = AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            // The separator color is read from the remote config's colors.
            separator.SetColorFilterSrcAtop(AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor(), true);
            Title = LocalizationResources.FollowingPageTitle;
            EmptyListLabel.Text = LocalizationResources.FollowingListEmptyPlaceholder;
            EmptyListLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            ListView.RegisterViewCellTemplate(Resource.Layout.FollowedUserViewCell, typeof(User));
            ListView.SetSeparator(separator);
            // Bindings are applied only after the cell template is registered, so the rows that
            // the ItemsSource binding creates use the User layout.
            SetBindings();
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<FollowedUsersPage, FollowedUsersViewModel>();
            bindingSet.Bind<ListView>(ListView).For(listView => listView.ItemsSource).To(vm => vm.FollowedUsers);
            // The "Visibility" converter turns the view model's boolean into a view visibility, so
            // the label shows only when ShowEmptyListMessage is true.
            bindingSet.Bind<TextView>(EmptyListLabel).For(view => view.Visibility).To(vm => vm.ShowEmptyListMessage).WithConversion("Visibility");
            // Both directions of pull-to-refresh are bound here: the spinner follows
            // IsRefreshingUsers, and a pull runs RefreshUsersCommand.
            bindingSet.Bind<MvvmCross.DroidX.MvxSwipeRefreshLayout>(RefreshControl).For(control => control.Refreshing).To(vm => vm.IsRefreshingUsers);
            bindingSet.Bind<MvvmCross.DroidX.MvxSwipeRefreshLayout>(RefreshControl).For(control => control.RefreshCommand).To(vm => vm.RefreshUsersCommand);
            bindingSet.Bind<ListView>(ListView).For(listView => listView.ItemClick).To(vm => vm.SelectUserCommand);
            bindingSet.Apply();
        }

    protected FollowedUsersPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }
  }
}
