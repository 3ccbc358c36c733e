/*
 * Sets up a sheet for picking channel participants: it styles the title, subtitle and search
 * field, and registers list cell layouts for permission rows and group headers. It also binds the
 * sheet's dismiss and Done actions to the view model. OnViewCreated runs the base setup first,
 * then the view styling, then the bindings. PresentationAttribute chooses the host fragment from
 * the type of the view model's RootViewModel, so the same page can be stacked over either the
 * channel-creation page or the channel-settings page.
 */
using Android.Graphics;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Binding.BindingContext;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ApiLib;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    using PrivoDex.Controls.Droid.Controls;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using MvvmCross.Presenters;
    using AndroidX.AppCompat.Widget;
    using MvvmCross.ViewModels;
    using System;

    [Register(nameof(AdminChannelParticipantsPage))]
    public class AdminChannelParticipantsPage : PageSheetContentFragment<AdminChannelParticipantsViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// The layout resource passed to the base class is inflated there; the view lookups in
        /// SetupView depend on the ids it contains.
        /// </summary>
        public AdminChannelParticipantsPage() : base(Resource.Layout.AdminChannelParticipatnsPage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The base call must come first, because SetupView looks views up by id and those
            // lookups need the inflated layout.
            base.OnViewCreated(view, savedInstanceState);
            SetupView();
            SetBindings();
        }

        /// <summary>
        /// MvvmCross calls this to decide where the fragment goes. AddToBackStack is always set, so
        /// Done or Back returns to the host page. For example, if RootViewModel is an
        /// AdminChannelSettingsViewModel, the page is placed in AdminChannelSettingsPage.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var vm = request.GetViewModel<AdminChannelParticipantsViewModel>();
            var attributes = new MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute
            {
                AddToBackStack = true
            };

            // If the root type matches neither case, FragmentHostViewType is left unset and the
            // attribute is returned with only AddToBackStack.
            switch (vm.RootViewModel.GetType())
            {
                case Type rootType when rootType == typeof(AdminCreateChannelViewModel):
                    attributes.FragmentHostViewType = typeof(AdminCreateChannelPage);
                    break;

                case Type rootType when rootType == typeof(AdminChannelSettingsViewModel):
                    attributes.FragmentHostViewType = typeof(AdminChannelSettingsPage);
                    break;
            }

            return attributes;
        }

        /// <summary>
        /// This constructor is used by the Xamarin.Android runtime when it wraps an existing Java
        /// instance.
        /// </summary>
        protected AdminChannelParticipantsPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void SetupView()
        {
            // The inherited back button acts as the Done button, and SetBindings wires its command
            // to DoneCommand.
            BackButton.Text = LocalizationResources.DoneButtonTitle;
            var textView = FindViewById<TextView>(Resource.Id.TitleTextView);
            textView.Text = LocalizationResources.SelectParticipantsButtonTitle;
            textView.TextSize = (int)AppFontSizes.M;
            textView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            textView.SetCustomTypeFace(textView.Typeface.Style);
            var subTextView = FindViewById<TextView>(Resource.Id.SubTitleTextView);
            subTextView.TextSize = (int)AppFontSizes.S;
            subTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            subTextView.SetCustomTypeFace(subTextView.Typeface.Style);

            var searchBar = FindViewById<SearchView>(Resource.Id.SearchView);
            searchBar.QueryHint = LocalizationResources.SearchBarPlaceholderText;
            // SearchView does not expose its inner text field, so the field's id is looked up by
            // resource name at run time in order to style its text and hint.
            var searchTextViewId = Context.Resources.GetIdentifier("search_src_text", "id", Activity.PackageName);
            var searchTextView = searchBar.FindViewById<EditText>(searchTextViewId);
            searchTextView.TextSize = (int)AppFontSizes.M;
            searchTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            searchTextView.SetHintTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            searchTextView.SetCustomTypeFace(TypefaceStyle.Normal);

            var separator = AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            // The shared separator drawable is tinted to the theme gray before it is handed to the
            // list.
            separator.SetColorFilterSrcAtop(AppColorTheme.AppGrayColor.ToPlatformColor(), true);
            var groupListView = FindViewById<GroupListView>(Resource.Id.GroupListView);
            // Each template is keyed by item type: AdminChannelPermission items get the
            // participant row layout and ItemsGroup items get the header layout.
            groupListView.RegisterViewCellTemplate(Resource.Layout.AdminChannelParticipantViewCell, typeof(AdminChannelPermission));
            groupListView.RegisterViewCellTemplate(Resource.Layout.GroupListHeaderView, typeof(ItemsGroup));
            groupListView.SetSeparator(separator);
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<AdminChannelParticipantsPage, AdminChannelParticipantsViewModel>();
            // The page's dismiss and back commands are bound as targets, so the base sheet's
            // gestures and buttons run the view model's commands.
            bindingSet.Bind<AdminChannelParticipantsPage>(this).For(page => page.DismissCommand).To(vm => vm.DismissViewCommand);
            bindingSet.Bind<AdminChannelParticipantsPage>(this).For(page => page.BackButtonCommand).To(vm => vm.DoneCommand);
            bindingSet.Apply();
        }
    }
}
