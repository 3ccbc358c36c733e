/*
 * Shows the user's bookmarked items as a pull-to-refresh list page inside the tab navigation
 * pager. It extends the shared list fragment setup with a cell layout for ChannelFeedItem content,
 * tinted separators and a localized title. It then binds the items, item taps, the empty-list
 * message and the refresh state and command to MyBookmarksViewModel.
 */
using System;

using Android.Graphics;
using Android.Runtime;
using Android.Widget;

using AndroidX.Core.Content;

using MvvmCross.Binding.BindingContext;

using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;

using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [ViewPagerFragmentPresentation(false, null, "ViewPager", null, true, typeof(TabNavigationPage), false, null)]
    [Register(nameof(MyBookmarksPage))]
    public class MyBookmarksPage : ListViewFragment<MyBookmarksViewModel>
    {
        #region Constructors

        public MyBookmarksPage() : base()
        {
        }

        #endregion

        #region Protected methods

        protected MyBookmarksPage(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The base setup runs first, before this override configures ListView, EmptyListLabel and
        /// RefreshControl.
        /// </summary>
        protected override void SetupView()
        {
            base.SetupView();

            // register view cell template for feed item content type
            ListView.RegisterViewCellTemplate(Resource.Layout.ChannelFeedItemViewCell, typeof(ChannelFeedItem));

            // setup separators
            var separatorDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            // The shared separator drawable is tinted with the remote-config gray while keeping
            // its alpha, then applied to the list below.
            separatorDrawable.SetColorFilterSrcAtop(AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor(), keepAlpha: true);

            // style empty list label
            EmptyListLabel.SetCustomTypeFace(TypefaceStyle.Normal);

            // setup view
            Title = Core.ApiLib.Localization.LocalizationResources.MyBookmarkedContentTitle;
            ListView.SetSeparator(separatorDrawable);

            // Bindings come last, after the cell template is registered, so bound items that are
            // ChannelFeedItem already have a layout.
            SetBindings();
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<MyBookmarksPage, MyBookmarksViewModel>();

            set.Bind(ListView)
               .For(listView => listView.ItemsSource)
               .To(vm => vm.BookmarkedItems);

            set.Bind(ListView)
               .For(listView => listView.ItemClick)
               .To(vm => vm.SelectFeedItemCommand);

            set.Bind(EmptyListLabel)
               .For(label => label.Text)
               .To(vm => vm.EmptyListHeaderMessage);

            // The named "Visibility" converter turns the boolean into a view visibility, so the
            // empty message appears only when the view model asks for it.
            set.Bind(EmptyListLabel)
               .For(label => label.Visibility)
               .To(vm => vm.ShowEmptyListHeaderMessage)
               .WithConversion("Visibility");

            set.Bind(RefreshControl)
               .For(control => control.Refreshing)
               .To(vm => vm.IsRefreshingBookmarks);

            // Pulling to refresh runs RefreshBookmarksCommand, and IsRefreshingBookmarks drives
            // the spinner.
            set.Bind(RefreshControl)
               .For(control => control.RefreshCommand)
               .To(vm => vm.RefreshBookmarksCommand);

            set.Apply();
        }

        #endregion
    }
}
