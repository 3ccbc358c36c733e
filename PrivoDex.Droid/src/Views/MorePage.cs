/*
 * Sets up the "More" menu page as a content fragment over MoreViewModel. The toolbar shows either
 * the view model's title or a header image fetched from remote config. The grouped list is
 * registered with one template for group headers and one for menu items, plus a gray separator.
 * Item taps are forwarded to the view model's SelectMenuItemCommand.
 */
using System;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Commands;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(MorePage))]
    public class MorePage : ContentFragment<MoreViewModel>
    {
        public MorePage() : base(Resource.Layout.MorePage)
        {
        }

        protected MorePage(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }

        #region Private methods

        private void SetupView()
        {
            // A null title and an empty title both lead to the remote header image instead of a
            // text title.
            if (String.IsNullOrEmpty(ViewModel.Title))
            {
                SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));
            }
            else
            {
                Title = ViewModel.Title;
            }

            Drawable separatorDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            // The separator tint comes from the remote-config palette.
            separatorDrawable.SetColorFilterSrcAtop(AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor());

            GroupListView listView = FindViewById<GroupListView>(Resource.Id.ListView);

            // Groups of type ItemsGroup<IMoreMenuItem> use the header layout, and IMoreMenuItem
            // entries use the menu-item cell.
            listView.RegisterViewCellTemplate(Resource.Layout.GroupListHeaderView, typeof(ItemsGroup<IMoreMenuItem>));
            listView.RegisterViewCellTemplate(Resource.Layout.MoreMenuItemViewCell, typeof(IMoreMenuItem));
            listView.SetSeparator(separatorDrawable);

            // The list's click callback is wrapped in an MvxCommand that routes each tapped item
            // through OnItemClick.
            listView.ItemClick = new MvxCommand<IMoreMenuItem>((item) => OnItemClick(item));
        }

        /// <summary>
        /// Ignores a null item and passes any other item to SelectMenuItemCommand.
        /// </summary>
        private void OnItemClick(IMoreMenuItem item)
        {
            if (item == null)
            {
                return;
            }

            ViewModel.SelectMenuItemCommand.Execute(item);
        }

        #endregion
    }
}
