/*
 * Lists saved feed items on a tab page, built on a list fragment base class. It adds a gray-tinted
 * separator, a localized title and the channel feed item cell template, and turns off
 * pull-to-refresh. It binds the list items, item clicks and the empty-list message and its
 * visibility to the view model.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;
using AndroidX.Core.Content;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using MvvmCross.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [RegisterAttribute("SavedContentPage")]
    [ViewPagerFragmentPresentation(false, null, "ViewPager",
        null, true, typeof(TabNavigationPage))]
    public class SavedContentPage : PrivoDex.Droid.Controls.ListViewFragment<SavedContentViewModel>
    {
        #region Constructors

        public SavedContentPage() : base() { }

        /// <summary>
        /// JNI constructor that the Android runtime uses when it wraps an existing Java instance of
        /// this fragment.
        /// </summary>
        protected SavedContentPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #endregion


        #region Fragment Handling

        protected override void SetupView()
        {
            // The base setup runs first; the list, empty label and refresh control adjusted below
            // belong to the base class.
            base.SetupView();

            var separator = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            var separatorColor = AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor();
            // Tints the separator drawable with the theme gray in source-atop mode, which keeps
            // the drawable's shape and replaces its colour.
            separator.SetColorFilterSrcAtop(separatorColor, true);

            EmptyListLabel.SetCustomTypeFace(TypefaceStyle.Normal);
            Title = LocalizationResources.DownloadedContentTitle;

            // Items of type ChannelFeedItem are drawn with the feed item cell layout.
            ListView.RegisterViewCellTemplate(Resource.Layout.ChannelFeedItemViewCell, typeof(ChannelFeedItem));
            ListView.SetSeparator(separator);

            RefreshControl.Enabled = false;

            SetBindings();
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<SavedContentPage, SavedContentViewModel>();

            bindingSet.Bind(ListView).For(listView => listView.ItemsSource).To(vm => vm.SavedItems);
            // Tapping a row passes the item to the view model's select command.
            bindingSet.Bind(ListView).For(listView => listView.ItemClick).To(vm => vm.SelectFeedItemCommand);

            bindingSet.Bind(EmptyListLabel).For(label => label.Text).To(vm => vm.EmptyListHeaderMessage);
            // The "Visibility" converter turns the view model's boolean into a view visibility, so
            // the label shows only when the list is empty.
            bindingSet.Bind(EmptyListLabel)
                .For(label => label.Visibility)
                .To(vm => vm.ShowEmptyListHeaderMessage)
                .WithConversion("Visibility", null);

            bindingSet.Apply();
        }

        #endregion
    }
}
