/*
 * Shows a comment thread as a fragment inside the channel feed item detail page and adds it to the
 * back stack. The base chat page asks this page, through the two scroll overrides, to scroll the
 * comment list to its end or to one comment. Each scroll is posted 500 ms later on the recycler
 * view. The social footer bar's toolbar is hidden, and its comment editor state follows the view
 * model through a binding. Back presses and disposal are handled here too.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Views.Platform;
using PrivoDex.Controls.Droid.Extensions;

namespace PrivoDex.Droid.Views
{
    [Register("CommentThreadPage")]
    [MvxFragmentPresentation(AddToBackStack = true, FragmentHostViewType = typeof(ChannelFeedItemDetailPage))]
    public class CommentThreadPage : PrivoDex.Droid.Views.BaseChatPage<CommentThreadViewModel>
    {
        private MvxRecyclerView _recyclerView;

        public CommentThreadPage() : base(Resource.Layout.CommentThreadPage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The base chat page works with SocialFooterBarView, so it is assigned here before
            // SetupView and the bindings use it.
            this.SocialFooterBarView = FindViewById<PrivoDex.Droid.Views.Renderers.SocialFooterBarView>(Resource.Id.SocialFooterBarView);
            _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.RecyclerView);
            SetupView();
            SetBindings();
        }

        public override bool OnBackPressed()
        {
            // Back goes through the view model's close command, and returning true reports the
            // press as handled here.
            ViewModel.CloseCommand.Execute();
            return true;
        }

        protected override void ScrollContentToBottom()
        {
            // The null-conditional calls matter because Dispose can clear _recyclerView before the
            // delayed action runs. The target is the last index: with 10 comments, it scrolls to
            // position 9.
            _recyclerView?.PostDelayed(() =>
            {
                _recyclerView?.SmoothScrollToPosition(ViewModel.Comments.Count - 1);
            }, 500);
        }

        protected override void ScrollToCommentView(Comment comment)
        {
            // The comment is found by Equals on the underlying Comment, and its index in the view
            // model's list is used as the adapter position.
            var commentViewModel = ViewModel.Comments.FirstOrDefault(cvm => cvm.Comment.Equals(comment));
            var commentPosition = ViewModel.Comments.IndexOf(commentViewModel);
            _recyclerView?.PostDelayed(() =>
            {
                _recyclerView?.SmoothScrollToPosition(commentPosition);
            }, 500);
        }

        // Needed for Xamarin
        protected CommentThreadPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region IDisposable Support

        private bool _disposed = false; // To detect redundant calls

        /// <summary>
        /// The _disposed flag makes repeated calls return early. The recycler view is released and
        /// cleared only when disposing managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            if (disposing)
            {
                // Dispose of managed resources.
                if (_recyclerView != null)
                {
                    _recyclerView?.Dispose();
                    _recyclerView = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        private void SetupView()
        {
            SocialFooterBarView?.HideToolbar();

            // A vertical divider using the comment-list separator drawable is added between rows.
            _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.RecyclerView);
            var drawable = ContextCompat.GetDrawable(Context, Resource.Drawable.CommentsListSeparator);
            var dividerItemDecoration = new DividerItemDecoration(Context, LinearLayoutManager.Vertical);
            dividerItemDecoration.Drawable = drawable;
            _recyclerView.AddItemDecoration(dividerItemDecoration);
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<CommentThreadPage, CommentThreadViewModel>();
            set.Bind(SocialFooterBarView).For(bar => bar.CommentEditorState).To(vm => vm.CommentEditorState);
            set.Apply();
        }
    }
}
