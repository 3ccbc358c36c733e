/*
 * Shows a pull-to-refresh list of Channel items as sheet content hosted in AdvancedPostPage, where
 * tapping a row runs the view model's post-to-channel command. OnViewCreated first styles the
 * page's own toolbar and registers the row layout. It then binds the list, the empty-list label,
 * the refresh state and dismissal to the view model. SetupView and SetBindings each look up the
 * list and label by id on their own, so both must use the same ids.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding.BindingContext;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.Interfaces;
using Xamarin.Essentials;
using MvvmCross.DroidX;
using Android.Runtime;
using ListView = PrivoDex.Droid.Controls.ListView;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// The host is fixed by this attribute: the page is always pushed onto AdvancedPostPage's back
    /// stack.
    /// </summary>
    [MvxFragmentPresentation(AddToBackStack = true, FragmentHostViewType = typeof(AdvancedPostPage))]
    [Register(nameof(PostShareOptionsPage))]
    public class PostShareOptionsPage : PageSheetContentFragment<PostShareOptionsViewModel>
    {
        #region Constructors

        public PostShareOptionsPage() :
            base(Resource.Layout.PostShareOptionsPage)
        {
        }

        protected PostShareOptionsPage(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        #endregion

        #region Base overrides

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        #endregion

        #region Helpers

        private void SetupView()
        {
            // Hides the inherited navigation toolbar and its back button, because the layout's own
            // ActionBar toolbar carries the title and colors here.
            NavigationToolbarHidden = true;
            BackButton.Visibility = ViewStates.Gone;

            var listView = FindViewById<ListView>(Resource.Id.ListView);
            // Rows whose item is a Channel are inflated from PostShareOptionViewCell.
            listView.RegisterViewCellTemplate(Resource.Layout.PostShareOptionViewCell, typeof(Channel));

            var emptyListLabel = FindViewById<TextView>(Resource.Id.EmptyListLabel);
            emptyListLabel.Text = Core.ApiLib.Localization.LocalizationResources.PublishChannelsListEmptyMessage;

            var titleTextView = FindViewById<TextView>(Resource.Id.TitleTextView);
            titleTextView.Text = Core.ApiLib.Localization.LocalizationResources.ChannelSelectionPageTitle;
            // The title uses the theme's primary contrast color so it stays readable on the
            // primary-colored toolbar set just below.
            titleTextView.SetTextColor(AppColorTheme.AppPrimaryContrastColor.ToPlatformColor());

            var actionBar = FindViewById<Toolbar>(Resource.Id.ActionBar);
            actionBar.Background = new ColorDrawable(AppColorTheme.AppPrimaryColor.ToPlatformColor());

            // The cast to ImageView exposes the tint properties, since AppCompatImageButton
            // derives from ImageView.
            var imageView = (ImageView)FindViewById<AppCompatImageButton>(Resource.Id.BackButton);
            imageView.ImageTintMode = PorterDuff.Mode.SrcAtop;
            // A ColorStateList with one empty state set matches every view state, so the icon
            // keeps the same contrast tint whether it is pressed, focused or idle.
            imageView.ImageTintList = new ColorStateList(new int[][] { new int[] { } }, new int[] { (int)AppColorTheme.AppPrimaryContrastColor.ToPlatformColor() });
        }

        private void SetBindings()
        {
            var refreshControl = FindViewById<MvxSwipeRefreshLayout>(Resource.Id.RefreshControl);
            var listView = FindViewById<ListView>(Resource.Id.ListView);
            var emptyListLabel = FindViewById<TextView>(Resource.Id.EmptyListLabel);

            var bindingSet = this.CreateBindingSet<PostShareOptionsPage, PostShareOptionsViewModel>();

            // The "Visibility" converter maps true to Visible and false to Gone, so the label
            // takes up no space while there are channels.
            bindingSet.Bind(emptyListLabel).For(view => view.Visibility).To(vm => vm.ShowEmptyListMessage).WithConversion("Visibility");

            bindingSet.Bind(listView).For(listView => listView.ItemsSource).To(vm => vm.PublishChannels);
            // The spinner follows RefreshingChannels, and a pull gesture runs the refresh command,
            // which is expected to set that flag back to false when it finishes.
            bindingSet.Bind(refreshControl).For(control => control.Refreshing).To(vm => vm.RefreshingChannels);
            bindingSet.Bind(refreshControl).For(control => control.RefreshCommand).To(vm => vm.RefreshPublishCannelsCommand);
            // Tapping a row runs PostToChannelCommand for that row.
            bindingSet.Bind(listView).For(listView => listView.ItemClick).To(vm => vm.PostToChannelCommand); 

            // Dismissing the sheet is routed through the view model's DismissViewCommand.
            bindingSet.Bind(this).For(page => page.DismissCommand).To(vm => vm.DismissViewCommand);

            bindingSet.Apply();
        }

        #endregion
    }
}
