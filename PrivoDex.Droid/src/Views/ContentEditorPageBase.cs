/*
 * Edits a post as a vertical stack of content blocks that mirrors the view model's ContentBlocks,
 * with a slide-up toolkit panel at the bottom. UpdateBlockStack rebuilds the stack once when the
 * view is created and again on every collection change. It reuses the existing views whose block
 * is the same and builds views for new blocks. Content blocks raise BecameFocused, and the page
 * then remembers the focused view and shows the compact panel. The compact panel's more button
 * clears that focus, hides the keyboard and collapses the panel. Collection changes are only
 * listened to between OnResume and OnPause.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using PrivoDex.Core.Models.Managers;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Events;
using PrivoDex.Droid.Extensions;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Droid.Views.Renderers;
using PrivoDex.Controls.Droid.Extensions;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// The type parameter must be a ContentEditorViewModelBase, which supplies the ContentBlocks
    /// collection this page mirrors.
    /// </summary>
    public abstract class ContentEditorPageBase<TAdvancedPostToolkitViewModel> : PrivoDex.Controls.Droid.Controls.ContentFragment<TAdvancedPostToolkitViewModel> where TAdvancedPostToolkitViewModel : ContentEditorViewModelBase
    {
        private SlideUpPanelLayout _slideUpPanelLayout;
        private AppCompatImageButton _exitAdvancedPostToolkitCompactModeButton;
        /// <summary>
        /// Set by the BecameFocused handler. The exit button uses it to clear focus and hide the
        /// keyboard.
        /// </summary>
        private View _focusedView;

        public ContentEditorPageBase() : base(Resource.Layout.ContentEditorPage)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            // The first build passes animate: false, so existing blocks appear without a fade or
            // scroll.
            UpdateBlockStack(animate: false);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Paired with the removal in OnPause, so the handler is attached at most once and only
            // while the page is resumed.
            ViewModel.ContentBlocks.CollectionChanged += ContentBlocks_CollectionChanged;
        }

        public override void OnPause()
        {
            ViewModel.ContentBlocks.CollectionChanged -= ContentBlocks_CollectionChanged;

            base.OnPause();
        }

        // Needed for Xamarin
        protected ContentEditorPageBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region IDisposable Support

        private bool _disposed = false; // To detect redundant calls

        /// <summary>
        /// Besides releasing the panel and button, this detaches the focus handler from each block
        /// view still in the container, so no block keeps calling into the disposed page.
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
                if (null != _slideUpPanelLayout)
                {
                    _slideUpPanelLayout?.Dispose();
                    _slideUpPanelLayout = null;
                }
                if (_exitAdvancedPostToolkitCompactModeButton != null)
                {
                    _exitAdvancedPostToolkitCompactModeButton.Click -= ExitAdvancedPostToolkitCompactModeButton_Click;
                    _exitAdvancedPostToolkitCompactModeButton?.Dispose();
                    _exitAdvancedPostToolkitCompactModeButton = null;
                }
                var contentBlocksContainerLayout = FindViewById<LinearLayout>(Resource.Id.ContentBlocksContainerLayout);
                if (contentBlocksContainerLayout != null)
                {
                    for (int i = 0, n = contentBlocksContainerLayout.ChildCount; i < n; ++i)
                    {
                        if (contentBlocksContainerLayout.GetChildAt(i) is IAdvancedPostContentBlockView contentBlockView)
                        {
                            contentBlockView.BecameFocused -= AdvancedPostContentBlockView_BecameFocused;
                        }
                    }
                }
                if (null != _focusedView)
                {
                    _focusedView?.Dispose();
                    _focusedView = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        private void SetupView()
        {
            SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));

            _slideUpPanelLayout = FindViewById<SlideUpPanelLayout>(Resource.Id.SlideUpPanelLayout);
            // The panel starts collapsed. Focusing a block or changing the blocks switches it to
            // the compact panel.
            _slideUpPanelLayout.PresentPanel(SlideUpPanelPresentation.Collapsed);
            _exitAdvancedPostToolkitCompactModeButton = _slideUpPanelLayout.CompactView.FindViewById<AppCompatImageButton>(Resource.Id.MoreButton);
            _exitAdvancedPostToolkitCompactModeButton.Click += ExitAdvancedPostToolkitCompactModeButton_Click;
            // Setup block stack layout
            var contentBlocksContainerLayout = FindViewById<LinearLayout>(Resource.Id.ContentBlocksContainerLayout);
            // The ShapeDrawable is used as a divider shown only between children
            // (ShowDividers.Middle). Each pair of blocks gets a white gap 20 dp tall, with none
            // before the first block or after the last.
            var padding = new ShapeDrawable();
            padding.SetIntrinsicHeight((int)PrivoDex.Controls.Droid.Extensions.ContextExtensions.ConvertDpToPx(this.Context, 20));
            padding.Paint.Color = Android.Graphics.Color.White;
            contentBlocksContainerLayout.ShowDividers = ShowDividers.Middle;
            contentBlocksContainerLayout.SetDividerDrawable(padding);
        }

        private void ExitAdvancedPostToolkitCompactModeButton_Click(object sender, EventArgs e)
        {
            // The keyboard is hidden only if some block has reported focus.
            if (null != _focusedView)
            {
                _focusedView.ClearFocus();
                var inputManager = this.Context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                inputManager.HideSoftInputFromWindow(_focusedView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }

            // The collapse waits 500 ms, so it comes after the focus clear and keyboard hide.
            this.View.PostDelayed(() =>
            {
                _slideUpPanelLayout.PresentPanel(SlideUpPanelPresentation.Collapsed);
            }, 500);
        }

        private void AdvancedPostContentBlockView_BecameFocused(object sender, AdvancedPostContentBlockFocusedEventArgs e)
        {
            _focusedView = e.FocusedView;
            _slideUpPanelLayout.PresentCompactPanel();
        }

        /// <summary>
        /// Any change to the blocks opens the compact panel and rebuilds the stack with animation.
        /// </summary>
        private void ContentBlocks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _slideUpPanelLayout.PresentCompactPanel();
            UpdateBlockStack(animate: true);
        }

        private void UpdateBlockStack(bool animate)
        {
            var contentBlocksContainerLayout = FindViewById<LinearLayout>(Resource.Id.ContentBlocksContainerLayout);
            // This is measured before the rebuild. With 3 blocks and 2 child views it is true, so
            // the newly added last view can fade in. A removal or reorder gives false, and nothing
            // animates.
            bool contentBlocksIsGrowing = ViewModel.ContentBlocks.Count > contentBlocksContainerLayout.ChildCount;

            var contentBlockViews = new List<View>();
            
            // For each block, an existing child view is reused if its DataContext.ContentBlock is
            // that same block, checked per supported block type. Otherwise a new view is built.
            // The list ends up in the view model's order.
            foreach (var contentBlock in ViewModel.ContentBlocks)
            {
                View contentBlockView = null;

                for (int i = 0, n = contentBlocksContainerLayout.ChildCount; i < n; ++i)
                {
                    var childView = contentBlocksContainerLayout.GetChildAt(i);

                    var contentBlockType = contentBlock.GetType();
                    if (contentBlockType.Equals(typeof(ChannelFeedItemTitleBlock)))
                    {
                        if (childView is IAdvancedPostContentBlockView<ChannelFeedItemTitleBlock> titleBlock && titleBlock.DataContext.ContentBlock == contentBlock)
                        {
                            contentBlockView = childView;
                            continue;
                        }
                    }
                    if (contentBlockType.Equals(typeof(ChannelFeedItemTextBlock)))
                    {
                        if (childView is IAdvancedPostContentBlockView<ChannelFeedItemTextBlock> titleBlock && titleBlock.DataContext.ContentBlock == contentBlock)
                        {
                            contentBlockView = childView;
                            continue;
                        }
                    }
                    if (contentBlockType.Equals(typeof(AdvancedPostImageBlock)))
                    {
                        if (childView is IAdvancedPostContentBlockView<AdvancedPostImageBlock> titleBlock && titleBlock.DataContext.ContentBlock == contentBlock)
                        {
                            contentBlockView = childView;
                            continue;
                        }
                    }
                    if (contentBlockType.Equals(typeof(AdvancedPostMediaBlock)))
                    {
                        if (childView is IAdvancedPostContentBlockView<AdvancedPostMediaBlock> titleBlock && titleBlock.DataContext.ContentBlock == contentBlock)
                        {
                            contentBlockView = childView;
                            continue;
                        }
                    }
                    if (contentBlockType.Equals(typeof(ChannelFeedItemButtonBlock)))
                    {
                        if (childView is IAdvancedPostContentBlockView<ChannelFeedItemButtonBlock> titleBlock && titleBlock.DataContext.ContentBlock == contentBlock)
                        {
                            contentBlockView = childView;
                            continue;
                        }
                    }
                }

                if (null == contentBlockView)
                {
                    contentBlockView = contentBlock.ToAdvancedPostBlockView(this.BindingContext, ViewModel, contentBlocksContainerLayout);
                }

                contentBlockViews.Add(contentBlockView);
            }

            // All children are removed, from last to first so the indexes stay valid. Each one's
            // focus handler is unhooked so the re-add below does not subscribe twice. A text
            // block's Quill toolbar is taken out of its current parent, since Android will not add
            // a view that already has a parent.
            for (int i = contentBlocksContainerLayout.ChildCount - 1; i >= 0; i--)
            {
                var contentBlockView = contentBlocksContainerLayout.GetChildAt(i);
                contentBlocksContainerLayout.RemoveView(contentBlockView);
                if (contentBlockView is IAdvancedPostContentBlockView advancedPostContentBlockView)
                {
                    advancedPostContentBlockView.BecameFocused -= AdvancedPostContentBlockView_BecameFocused;
                }
                if (contentBlockView is AdvancedPostTextBlockView advancedPostTextBlockView)
                {
                    advancedPostTextBlockView.QuilljsToolbar?.RemoveFromParent();
                }
            }

            // The last view in the list counts as the newly added block for animation.
            var newBlockView = contentBlockViews.LastOrDefault();
            foreach (var contentBlockView in contentBlockViews)
            {
                bool isNewBlockView = newBlockView == contentBlockView;
                var toolbarFrameLayout = this.View.FindViewById<FrameLayout>(Resource.Id.AdvancedPostTextBlockToolbarFrameLayout);
                if (contentBlockView is IAdvancedPostContentBlockView localContentBlockView)
                {
                    localContentBlockView.BecameFocused += AdvancedPostContentBlockView_BecameFocused;
                }                
                // A text block's formatting toolbar goes into the shared toolbar frame, not next
                // to the block.
                if (contentBlockView is AdvancedPostTextBlockView advancedPostTextBlockView)
                {
                    var toolbarLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                    toolbarFrameLayout.AddView(advancedPostTextBlockView.QuilljsToolbar, toolbarLayoutParams);
                }

                contentBlocksContainerLayout.AddView(contentBlockView);

                // Only the last view gets the 300 ms fade-in and the scroll, and only when
                // animating and the block count grew.
                if (false == animate || false == contentBlocksIsGrowing || false == isNewBlockView)
                {
                    continue;
                }

                // Animate the child view into existence
                var animation = Android.Animation.ObjectAnimator.OfFloat(contentBlockView, "alpha", 0f, 1f);
                animation.SetDuration(300);
                animation.Start();

                // Scroll to bottom of new item
                var scrollView = FindViewById<NestedScrollView>(Resource.Id.ScrollView);
                // Posting waits until the view has been laid out, so the scroll can reach the
                // bottom of the new block.
                contentBlockView.Post(() =>
                {
                    scrollView.ScrollToBottomOfView(contentBlockView, true);
                });
            }
        }
    }
}
