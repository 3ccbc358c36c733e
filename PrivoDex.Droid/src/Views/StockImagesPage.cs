/*
 * Shows stock images in a grouped list as sheet content, with each ItemsGroup drawn as a header
 * followed by its StockImage rows. PresentationAttribute picks the host view from the type of the
 * request's root view model. When the view is created, the title, the separator and the two cell
 * templates are set up first, and the commands are bound afterwards. The inherited back button is
 * relabelled "Done" and bound to DoneCommand, so leaving the sheet through it finishes the
 * selection.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(StockImagesPage))]
    public class StockImagesPage : PageSheetContentFragment<StockImagesViewModel>, IMvxOverridePresentationAttribute
    {
        #region Constructors

        public StockImagesPage() :
            base(Resource.Layout.StockImagesPage)
        {
        }

        protected StockImagesPage(IntPtr javaReference, JniHandleOwnership transfer) :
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

        /// <summary>
        /// Starts with this page as its own host and replaces it only for two root types. For
        /// example, AdminCreateChannelViewModel maps to AdminCreateChannelPage and
        /// AdminChannelSettingsViewModel maps to AdminChannelSettingsPage; any other root keeps
        /// StockImagesPage. The GetType comparison is exact, so subclasses keep the default.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            var viewModel = request.GetViewModel<StockImagesViewModel>();
            var attr = new MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute
            {
                AddToBackStack = true,
                FragmentHostViewType = typeof(StockImagesPage)
            };

            var hostType = viewModel.RootViewModel.GetType();

            if (hostType == typeof(AdminCreateChannelViewModel))
            {
				attr.FragmentHostViewType = typeof(AdminCreateChannelPage);
            }
            else if (hostType == typeof(AdminChannelSettingsViewModel))
            {
                attr.FragmentHostViewType = typeof(AdminChannelSettingsPage);
            }
                       
            return attr;
        }

        #endregion

        #region Helpers

        private void SetupView()
        {
            // The base back button becomes the Done button. Its command is bound to DoneCommand in
            // SetBindings.
            BackButton.Text = LocalizationResources.DoneButtonTitle;
            var titleTextView = FindViewById<TextView>(Resource.Id.TitleTextView);
            titleTextView.Text = "Select Stock Icon";
            titleTextView.TextSize = (float)AppFontSizes.M;
            titleTextView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            // Passes the typeface's current style so the custom face keeps any bold or italic set
            // on the view.
            titleTextView.SetCustomTypeFace(titleTextView.Typeface.Style);

            // The separator drawable is tinted gray before it is handed to the list.
            var separator = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            separator.SetColorFilterSrcAtop(AppColorTheme.AppGrayColor.ToPlatformColor(), true);

            var groupListView = FindViewById<GroupListView>(Resource.Id.GroupListView);
            // Templates are keyed by item type, so image rows and group headers in the same list
            // each get their own layout.
            groupListView.RegisterViewCellTemplate(Resource.Layout.StockImageViewCell, typeof(StockImage));
            groupListView.RegisterViewCellTemplate(Resource.Layout.GroupListHeaderView, typeof(ItemsGroup));
            groupListView.SetSeparator(separator);
        }

        private void SetBindings()
        {
            var bindingSet = CreateBindingSet();
            bindingSet.Bind(this).For(page => page.BackButtonCommand).To(vm => vm.DoneCommand);
            // Dismissing the sheet by other means goes through DismissViewCommand, kept separate
            // from Done.
            bindingSet.Bind(this).For(page => page.DismissCommand).To(vm => vm.DismissViewCommand);
            bindingSet.Apply();
        }

        #endregion
    }
}
