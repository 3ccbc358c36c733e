/*
 * Builds the non-dismissible page sheet where a user is picked from a grouped, searchable list.
 * After the base fragment has set up the view, SetupView styles the title, the search field and
 * the list. SetBindings then ties the sheet's dismiss command and back-button command to the view
 * model. The list draws AdminSelectorUser items as user rows and ItemsGroup items as headers, each
 * with its own layout.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using System;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Core.ViewModels;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Binding.BindingContext;
using PrivoDex.Core.ApiLib.Localization;
using AndroidX.AppCompat.Widget;
using PrivoDex.Droid.Controls;

namespace PrivoDex.Droid.Views
{
    [Android.Runtime.Register("AccountSettingsAdminUserSelectorPage")]
    [PageSheetFragmentPresentation(Behaviour = PageSheetBehaviour.NonDismissible)]
    public class AccountSettingsAdminUserSelectorPage : PageSheetContentFragment<AccountSettingsAdminUserSelectorViewModel>
    {
        /// <summary>
        /// Passes the page's layout resource to the base fragment, which inflates it; nothing else
        /// is set up here.
        /// </summary>
        public AccountSettingsAdminUserSelectorPage() : base(Resource.Layout.AccountSettingsAdminUserSelectorPage)
        {
                
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The base setup runs before styling and binding, so the later steps work on a view
            // the base class has already handled.
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java object; this path skips the
        /// layout-based constructor.
        /// </summary>
        protected AccountSettingsAdminUserSelectorPage(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        private void SetupView()
        {
            BackButton.Text = LocalizationResources.DoneButtonTitle;

            var titleTextView = FindViewById<TextView>(Resource.Id.TitleTextView);
            titleTextView.Text = LocalizationResources.AccountSettingsAdminSelectorPageTitle;
            titleTextView.TextSize = (float)AppFontSizes.M;
            titleTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            titleTextView.SetCustomTypeFace(titleTextView.Typeface.Style);

            var searchView = FindViewById<AndroidX.AppCompat.Widget.SearchView>(Resource.Id.SearchView);
            searchView.QueryHint = LocalizationResources.SearchBarPlaceholderText;
            // The SearchView's inner text field is found by its resource name at run time,
            // resolved against the app's package, and is then styled directly.
            var searchSrcTextId = Context.Resources.GetIdentifier("search_src_text", "id", Activity.PackageName);
            var searchEditText = searchView.FindViewById<EditText>(searchSrcTextId);
            searchEditText.TextSize = (float) AppFontSizes.M;
            searchEditText.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            searchEditText.SetHintTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            searchEditText.SetCustomTypeFace(TypefaceStyle.Normal);

            // A separator drawable, tinted gray with a src-atop color filter, is handed to the
            // list as its row divider.
            Drawable selector = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            selector.SetColorFilterSrcAtop(AppColorTheme.AppGrayColor.ToPlatformColor(), true);

            var groupListView = FindViewById<GroupListView>(Resource.Id.GroupListView);
            // Templates are keyed by item type: AdminSelectorUser items get the user cell layout
            // and ItemsGroup items get the header layout.
            groupListView.RegisterViewCellTemplate(Resource.Layout.AccountSettingsAdminUserSelectorViewCell, typeof(AdminSelectorUser));
            groupListView.RegisterViewCellTemplate(Resource.Layout.GroupListHeaderView, typeof(ItemsGroup));
            groupListView.SetSeparator(selector);

            NavigationToolbarHidden = true;
        }

        private void SetBindings()
        {
            var set = CreateBindingSet();
            // DismissCommand maps to DismissViewCommand, and the back button, titled Done in
            // SetupView, maps to DoneCommand; none of this takes effect until Apply.
            set.Bind(this).For(page => page.DismissCommand).To(vm => vm.DismissViewCommand);
            set.Bind(this).For(page => page.BackButtonCommand).To(vm => vm.DoneCommand);
            set.Apply();
        }
    }
}
