/*
 * Shows a single channel feed item on a chat-style page. After binding the title and the comment
 * editor state, it renders the item's content blocks into a stack, puts the comments container
 * below them, and fades the stack in. Rendering starts without being awaited when the view is
 * created, and starts again whenever the selected item's Content property changes. Each run clears
 * the stack and rebuilds it. The scroll overrides move to the bottom, or to a given comment, after
 * a 500 ms delay. Dispose unhooks the Content subscription and releases the scroll view and the
 * comments container.
 */
using System;
using System.Threading.Tasks;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.Fragment.App;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.Views.Renderers;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Xamarin.Essentials;
using static Android.Widget.AdapterView;
using Android.Graphics.Drawables;
using FFImageLoading.Cross;
using PrivoDex.Core.Extensions;

namespace PrivoDex.Droid.Views
{
    [RegisterAttribute("ChannelFeedItemDetailPage")]
    [ModalFragmentPresentation("backbutton", null, false, null, null, null, null,
        "MainAppTheme.ModalPage.Fade")]
    public class ChannelFeedItemDetailPage : BaseChatPage<ChannelFeedItemDetailViewModel>
    {
        #region Fields

        // Views
        private ScrollView _scrollView;
        /// <summary>
        /// Set by InitContent after the comments layout is inflated; it stays null until content
        /// has been rendered once.
        /// </summary>
        private CommentsContainerView _commentsContainerView;
        /// <summary>
        /// Ensures the disposal steps run at most once.
        /// </summary>
        private bool _disposed = false;

        #endregion


        #region Constructors

        public ChannelFeedItemDetailPage() : base(Resource.Layout.ChannelFeedItemDetailPage)
        {

        }

        #endregion


        #region Lifecycle Handling

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Views
            SocialFooterBarView = view.FindViewById<SocialFooterBarView>(Resource.Id.SocialFooterBarView);
            _scrollView = view.FindViewById<ScrollView>(Resource.Id.ScrollView);

            // Setup
            SetBindings();

            // With no selected item, nothing is subscribed or rendered; only the bindings are
            // active.
            if (ViewModel.SelectedFeedItem == null)
                return;

            ViewModel.SelectedFeedItem.PropertyChanged += SelectedFeedItem_PropertyChanged;

            // The task is discarded, so OnViewCreated returns while InitContent may still be
            // waiting on image preloading.
            _ = InitContent();
        }

        private void SelectedFeedItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to Content rebuilds the page; changes to the item's other properties
            // are ignored.
            if (!e.PropertyName.Equals("Content"))
                return;

            _ = InitContent();
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;

            if (disposing)
            {
                // Unsubscribes from the same item object that was subscribed to, if there is still
                // one.
                if (ViewModel.SelectedFeedItem != null)
                {
                    ViewModel.SelectedFeedItem.PropertyChanged -= SelectedFeedItem_PropertyChanged;
                }

                _scrollView?.Dispose();
                _scrollView = null;

                _commentsContainerView?.Dispose();
                _commentsContainerView = null;
            }

            base.Dispose(disposing);
        }

        #endregion


        #region Protected Methods

        protected override void ScrollContentToBottom()
        {
            // Scrolls by the full height of the content child. That is at least the remaining
            // distance to the end, and SmoothScrollBy stops at the end of the scroll range.
            _scrollView?.PostDelayed(() => { _scrollView?.SmoothScrollBy(0, _scrollView.GetChildAt(0).Height); }, 500);
        }

        protected override void ScrollToCommentView(Comment comment)
        {
            // Nothing happens for a comment that has no view in the container.
            var commentView = _commentsContainerView.GetCommentView(comment);
            if (commentView == null)
                return;

            if (_scrollView == null)
                return;

            // Converts the comment's bounds into the scroll view's content coordinates so they can
            // be compared with the visible window.
            var viewBounds = new Rect();
            commentView.GetDrawingRect(viewBounds);
            _scrollView.OffsetDescendantRectToMyCoords(commentView, viewBounds);

            var scrollViewBounds = new Rect();
            // The drawing rect of a ScrollView includes its scroll offset, so this is the visible
            // part of the content in the same coordinates.
            _scrollView.GetDrawingRect(scrollViewBounds);

            int viewTop = viewBounds.Top;
            int viewBottom = viewTop + viewBounds.Height();
            // A comment lying strictly inside the visible window is left alone. For example, a
            // window of 1000–2000 with a comment at 1200–1400 causes no scroll.
            if (scrollViewBounds.Top < viewTop && scrollViewBounds.Bottom > viewBottom)
                return;

            // Scrolls so the comment's bottom lines up with the bottom of the viewport. For
            // example, a comment bottom of 2600 and a height of 1000 give a target y of 1600.
            _scrollView?.PostDelayed(() => { if (_scrollView != null) _scrollView.SmoothScrollTo(viewBounds.Left, viewBounds.Bottom - _scrollView.Height); }, 500);
        }

        #endregion


        #region Private Methods

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<ChannelFeedItemDetailPage, ChannelFeedItemDetailViewModel>();

            // The page title follows the selected item's channel name.
            bindingSet.Bind(this)
                .For(page => page.Title)
                .To(vm => vm.SelectedFeedItem.ChannelName);

            // Keeps the footer bar's comment editor in step with the view model's editor state.
            bindingSet.Bind(SocialFooterBarView)
                .For(bar => bar.CommentEditorState)
                .To(vm => vm.CommentEditorState);

            bindingSet.Apply();
        }

        private async Task InitContent()
        {
            // With no content yet, the page keeps its progress bar. A later Content change starts
            // rendering again.
            if (ViewModel.SelectedFeedItem.Content == null)
                return;

            // Remote images are fetched before any block view is built. Items stored for offline
            // use skip this step.
            if (!ViewModel.SelectedFeedItem.IsAvailableOffline)
                await ViewModel.SelectedFeedItem.Content.PreloadContentImages();

            var contentStack = FindViewById<LinearLayout>(Resource.Id.ContentStack);
            var progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBar);

            // The stack stays invisible while it is rebuilt and is faded in at the end.
            contentStack.Alpha = 0f;

            // The progress bar is removed on the first run; on later runs it is not found, hence
            // the null-conditional.
            progressBar?.RemoveFromParent();
            contentStack.RemoveAllViews();

            foreach (var block in ViewModel.SelectedFeedItem.Content.Blocks)
            {
                // Each block becomes its own view. The page's Context must implement
                // IMvxLayoutInflaterHolder, or this cast throws.
                var blockView = block.ToBlockView(Context, (IMvxLayoutInflaterHolder)Context, ViewModel);
                contentStack.AddView(blockView, new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }

            // The "more" toolbar item is added once per view: the items are cleared when the view
            // is created again (coming back from a page opened from this one), and repeated
            // rebuilds don't add duplicates.
            if (NavigationToolbarItems.Count == 0)
            {
                var moreToolbarItem = new NavigationToolbarItem(() => { ViewModel.OpenChannelFeedItemActionsCommand.Execute(); })
                {
                    IconResource = "morebuttonicon24.png",
                };
                NavigationToolbarItems.Add(moreToolbarItem);
            }

            // Inflated after the blocks so the comments come last. Because RemoveAllViews runs at
            // the start of each run, a rebuild replaces the old container rather than adding a
            // second one.
            this.BindingInflate(Resource.Layout.CommentsContainerView, contentStack);
            _commentsContainerView = contentStack.FindViewById<CommentsContainerView>(Resource.Id.CommentsContainerView);

            // Fades the rebuilt stack from transparent to opaque over 300 ms.
            var animator = ObjectAnimator.OfFloat(contentStack, "alpha", 0f, 1f);
            animator.SetDuration(300);
            animator.Start();

            // Called once the views have been added, while the fade-in may still be running.
            ViewModel.OnContentRenderingCompleted();
        }

        #endregion
    }
}
