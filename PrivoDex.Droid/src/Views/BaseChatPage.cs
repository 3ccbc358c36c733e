/*
 * Provides the chat behaviour shared by pages whose view model is a BaseChatViewModel: scrolling
 * when a comment is published, and when the footer bar resizes during editing. The
 * NewCommentPublished subscription lasts from OnResume to OnPause, so only a resumed page reacts.
 * Subclasses assign SocialFooterBarView, whose setter moves the SizeChanged handler from the old
 * view to the new one. Subclasses also implement the two scroll methods that both handlers call.
 * Dispose detaches both handlers and disposes the footer view.
 */
namespace PrivoDex.Droid.Views
{
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using PrivoDex.Controls.Droid.Controls;
    using PrivoDex.Core.Models.ValueObjects;
    using PrivoDex.Core.ViewModels;
    using PrivoDex.Droid.Events;
    using PrivoDex.Droid.Views.Renderers;
    using System.Linq;
    using MvvmCross.Plugin.Color;

/// <summary>
/// Base Chat Page fragment.
/// </summary>
public abstract class BaseChatPage<TViewModel> : ContentFragment<TViewModel> where TViewModel : BaseChatViewModel
    {
        /// <summary>
        /// Backing field for SocialFooterBarView; it is set only through the property, so the
        /// SizeChanged handler always follows the current view.
        /// </summary>
        private SocialFooterBarView _socialFooterBarView;
        /// <summary>
        /// Set on the first Dispose call, so later calls return at once and base.Dispose runs only
        /// once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseChatPage{TViewModel}"/> class.
        /// </summary>
        /// <param name="rootLayoutId">Root layout id.</param>
        public BaseChatPage(int rootLayoutId) : base(rootLayoutId) { }

        /// <inheritdoc/>
        public override void OnResume()
        {
            base.OnResume();

            // Paired with the removal in OnPause so each resume adds exactly one handler. Without
            // that pairing, every resume would add another, and a new comment would be scrolled to
            // several times.
            ViewModel.NewCommentPublished += ViewModel_NewCommentPublished;
        }

        /// <inheritdoc/>
        public override void OnPause()
        {
            base.OnPause();

            ViewModel.NewCommentPublished -= ViewModel_NewCommentPublished;
        }

        /// <summary>
        /// Gets or sets the social footer bar view.
        /// </summary>
        protected SocialFooterBarView SocialFooterBarView
        {
            get
            {
                return _socialFooterBarView;
            }
            set
            {
                // Assigning the same view again is ignored, which keeps the handler from being
                // attached twice.
                if (_socialFooterBarView == value)
                {
                    return;
                }

                // Detaching from the old view before replacing it stops a dropped footer bar from
                // still driving scrolls on this page.
                if (_socialFooterBarView != null)
                {
                    _socialFooterBarView.SizeChanged -= SocialFooterBarView_SizeChanged;
                }

                _socialFooterBarView = value;

                if (_socialFooterBarView != null)
                {
                    _socialFooterBarView.SizeChanged += SocialFooterBarView_SizeChanged;
                }
            }
        }

        /// <summary>
        /// Scroll to Comment view.
        /// </summary>
        /// <param name="comment">Comment to be scrolled to.</param>
        protected abstract void ScrollToCommentView(Comment comment);

        /// <summary>
        /// Scroll Content view to Bottom.
        /// </summary>
        protected abstract void ScrollContentToBottom();

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                // Removing a handler that is not attached has no effect, so this is harmless when
                // OnPause has already run.
                ViewModel.NewCommentPublished -= ViewModel_NewCommentPublished;
                if (SocialFooterBarView != null)
                {
                    SocialFooterBarView.SizeChanged -= SocialFooterBarView_SizeChanged;
                    SocialFooterBarView.Dispose();
                    // This goes through the setter, whose own detach finds nothing attached and
                    // only clears the field.
                    SocialFooterBarView = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseChatPage{TViewModel}"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="transfer">Java handle ownership.</param>
        protected BaseChatPage(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Event handling.
        private void SocialFooterBarView_SizeChanged(object sender, ViewSizeChangedEventArgs e)
        {
            SocialFooterBarView socialFooterBarView = sender as SocialFooterBarView;
            // Size changes matter only while the footer bar is being edited; any other resize
            // leaves the scroll position alone.
            if (!socialFooterBarView.IsEditing)
            {
                return;
            }

            // With no comments there is nothing to scroll to.
            if (!ViewModel.Comments.Any())
            {
                return;
            }

            // A chosen reply target keeps that comment in view; without one, the content scrolls
            // to the bottom.
            if (ViewModel.SelectedReplyTargetComment != null)
            {
                ScrollToCommentView(ViewModel.SelectedReplyTargetComment);
            }
            else
            {
                ScrollContentToBottom();
            }
        }

        private void ViewModel_NewCommentPublished(object sender, Comment e)
        {
            // Each newly published comment is scrolled into view through the subclass's
            // ScrollToCommentView.
            ScrollToCommentView(e);
        }        
    }
}
