/*
 * Shows the admin's channels in a reorderable list inside a form-style page sheet and reports each
 * finished drag to the view model. OnViewCreated runs SetupView before SetBindings, so the list,
 * separator, drag helper and cell template exist before the dismiss and back-button commands are
 * bound. The page is its own reorder listener. OnMove allows every move, and OnMoved forwards the
 * final source and destination indexes to MoveChannel.
 */
namespace PrivoDex.Droid.Views
{
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using AndroidX.Core.Content;
    using AndroidX.RecyclerView.Widget;
    using PrivoDex.Controls;
    using PrivoDex.Controls.Droid.Controls;
    using PrivoDex.Controls.Droid.Extensions;
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using PrivoDex.Core.ApiLib.Localization;
    using PrivoDex.Core.Models.ValueObjects;
    using PrivoDex.Core.ViewModels;
    using PrivoDex.Droid.Controls;
    using MvvmCross.DroidX.RecyclerView;
    using MvvmCross.Platforms.Android.Binding.Views;
    using MvvmCross.Presenters.Attributes;
    using System;
    using Xamarin.Essentials;
    using Color = Android.Graphics.Color;

    [Register("AdminChannelReorderPage")]
    [PageSheetFragmentPresentation(Behaviour = PageSheetBehaviour.Form, 
                                   AddToBackStack = false)]
    public class AdminChannelReorderPage : PageSheetContentFragment<AdminChannelReorderViewModel>,
                                              IListViewReorderListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdminChannelReorderPage"/> class.
        /// </summary>
        public AdminChannelReorderPage() : base(Resource.Layout.AdminChannelReorderPage) { }

        // Implements IListViewReorderListener.
        /// <inheritdoc/>
        public bool OnMove(int sourceIndex, int destinationIndex) => true;

        /// <inheritdoc/>
        public void OnMoved(int sourceIndex, int destinationIndex)
        {
            // Passes the indexes through unchanged, so the view model's channel order and the list
            // must agree on what each index means.
            ViewModel.MoveChannel(sourceIndex, destinationIndex);
        }

        /// <inheritdoc/>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminChannelReorderPage"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="transfer">Java handle ownership.</param>
        protected AdminChannelReorderPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void SetupView()
        {
            // The toolbar is hidden only when the parent fragment is a navigation fragment; under
            // any other parent this step is skipped.
            if (ParentFragment is INavigationFragment navigationFragment)
            {
                // Hide navigation toolbar.
                navigationFragment.NavigationToolbarHidden = true;
            }

            // The back button is relabelled as Done; SetBindings later binds it to DoneCommand.
            BackButton.Text = LocalizationResources.DoneButtonTitle;

            var listView = FindViewById<ListView>(Resource.Id.ChannelsListView);
            var layoutManager = new MvvmCross.DroidX.RecyclerView.MvxGuardedLinearLayoutManager(Context);
            var defaultSeparator = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            // Passing the page as the listener links drag gestures on this list to OnMove and
            // OnMoved. The helper is attached to the same list that receives the layout manager
            // below.
            var itemTouchHelper = new ItemTouchHelper(new ListViewReorderCallback(this));
            itemTouchHelper.AttachToRecyclerView(listView);
            // The separator drawable is tinted with the theme's gray using SrcAtop, which
            // recolours only its visible pixels and keeps its shape.
            defaultSeparator.SetColorFilterSrcAtop(color: AppColorTheme.AppGrayColor.ToPlatformColor());            
            
            listView.SetLayoutManager(layoutManager);
            listView.SetSeparator(defaultSeparator);
            // Rows whose item is an AdminChannel are drawn with the AdminChannelReorderViewCell
            // layout.
            listView.RegisterViewCellTemplate(Resource.Layout.AdminChannelReorderViewCell, typeof(AdminChannel));            
        }

        private void SetBindings()
        {
            var bindingSet = MvvmCross.Binding.BindingContext.MvxBindingContextOwnerExtensions.CreateBindingSet<AdminChannelReorderPage, AdminChannelReorderViewModel>(this);
            // Dismissing the sheet runs DismissViewCommand, and the Done button runs DoneCommand.
            // Apply must come last for these bindings to take effect.
            bindingSet.Bind(this).For(page => page.DismissCommand).To(vm => vm.DismissViewCommand);
            bindingSet.Bind(this).For(page => page.BackButtonCommand).To(vm => vm.DoneCommand);
            bindingSet.Apply();
        }
    }
}
