/*
 * Footer of the feed item and comment thread pages, built in code. From top to bottom: a toolbar
 * with like and unlike toggles, who responded, bookmark and keep-offline toggles; a "replying to" banner shown while a comment is
 * the reply target; the attachments picked for the new comment; and the comment editor with an
 * attach button, the comment text and a publish button. Everything binds to the page's view
 * model (an ISocialFooterBarViewModel) through the binding context current at inflation, and the
 * editor follows CommentEditorState, which the page binds.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Droid.Events;
using PrivoDex.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// Builds all its child views in code in the constructor, not from a layout, and binds them
    /// only once Android finishes inflating it from a layout. The bindings use the binding context
    /// taken at construction, and the editor rows follow CommentEditorState. The view also
    /// implements IMvxBindingContextOwner so that CreateBindingSet can bind against that context.
    /// </summary>
    [Register("privodex.droid.views.renderers.SocialFooterBarView")]
    public class SocialFooterBarView : LinearLayout, IMvxBindingContextOwner
    {
        private LinearLayout _toolbar;
        private Button _likeButton;
        private Button _unlikeButton;
        private Button _responsesButton;
        private Button _bookmarkButton;
        private Button _offlineButton;
        private LinearLayout _replyBanner;
        private MvxRecyclerView _attachmentsView;
        private LinearLayout _editor;
        private Button _attachButton;
        private EditText _commentEditText;
        private ImageButton _publishButton;
        private ProgressBar _busySpinner;
        /// <summary>
        /// Starts as Ready, so the editor is usable until the page binds another state.
        /// </summary>
        private CommentEditorStates _commentEditorState = CommentEditorStates.Ready;
        /// <summary>
        /// Set on the first Dispose so that later calls return at once.
        /// </summary>
        private bool _disposed;

        public SocialFooterBarView(Context context) : this(context, null)
        {
        }

        /// <summary>
        /// The order matters: the binding context must be taken while the layout is still being
        /// inflated, and SetupView must have built every child before OnFinishInflate binds them.
        /// </summary>
        public SocialFooterBarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // This is the MvvmCross binding context of the layout being inflated. It is null when
            // the view is created outside such an inflation, and then SetBindings binds nothing.
            BindingContext = MvxAndroidBindingContextHelpers.Current();
            Orientation = Orientation.Vertical;
            SetupView();
        }

        protected SocialFooterBarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Raised from OnSizeChanged, with the new size first and the old size second, each time
        /// Android gives the footer a new size.
        /// </summary>
        public event EventHandler<ViewSizeChangedEventArgs> SizeChanged;

        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// True while the comment text has the input focus, that is while the user writes.
        /// </summary>
        public bool IsEditing => _commentEditText?.HasFocus == true;

        /// <summary>
        /// The setter always reapplies the state, even when the value has not changed.
        /// </summary>
        public CommentEditorStates CommentEditorState
        {
            get => _commentEditorState;
            set
            {
                _commentEditorState = value;
                UpdateEditorState();
            }
        }

        /// <summary>
        /// Only this method hides the toolbar, and nothing in this class shows it again.
        /// </summary>
        public void HideToolbar()
        {
            _toolbar.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Android calls this only after inflating the view from a layout. A footer created with
        /// new therefore gets no bindings.
        /// </summary>
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            SetBindings();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // For example, if the footer grows from 100 to 180 px high while its width is
            // unchanged, the first Size carries 180 and the second carries 100.
            SizeChanged?.Invoke(this, new ViewSizeChangedEventArgs(new Size(w, h), new Size(oldw, oldh)));
        }

        /// <summary>
        /// Clearing BindingContext happens only when disposing is true. Both paths still call the
        /// base Dispose.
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
                BindingContext = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the four rows in top-to-bottom order: toolbar, reply banner, attachments and
        /// editor. The Ids given to the reply banner's children matter, because SetBindings finds
        /// the name label and the cancel button by Id rather than through fields.
        /// </summary>
        private void SetupView()
        {
            var colors = AppConfigManager.Current.RemoteConfig.Colors;
            SetBackgroundColor(Color.White);
            // 8 dp converted to pixels is shared as padding by the banner and the editor, and
            // halved for the name label's margin.
            var padding = (int)Context.ConvertDpToPx(8);

            _toolbar = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            // Right gravity packs the toolbar buttons against the right edge.
            _toolbar.SetGravity(GravityFlags.CenterVertical | GravityFlags.Right);
            _likeButton = CreateToolbarButton(Resource.Id.LikeButton);
            _unlikeButton = CreateToolbarButton(Resource.Id.UnlikeButton);
            _unlikeButton.Text = "👎";
            _responsesButton = CreateToolbarButton(Resource.Id.ResponsesButton);
            _responsesButton.Text = "👍👎";
            _bookmarkButton = CreateToolbarButton(Resource.Id.BookmarkButton);
            _offlineButton = CreateToolbarButton(Resource.Id.OfflineButton);
            AddView(_toolbar, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // The banner starts hidden until IsReplyingToComment shows it through its binding.
            _replyBanner = new LinearLayout(Context) { Orientation = Orientation.Horizontal, Visibility = ViewStates.Gone };
            _replyBanner.SetPadding(padding, 0, padding, 0);
            _replyBanner.SetGravity(GravityFlags.CenterVertical);
            var replyingToLabel = new TextView(Context) { Id = Resource.Id.ReplyingToLabel, Text = LocalizationResources.ReplyingToLabel, TextSize = AppFontSizes.S };
            replyingToLabel.SetTextColor(colors.AppGrayColor.ToPlatformColor());
            replyingToLabel.SetCustomTypeFace();
            var replyTargetName = new TextView(Context) { Id = Resource.Id.UserName, TextSize = AppFontSizes.S };
            replyTargetName.SetTextColor(colors.DefaultTextColor.ToPlatformColor());
            replyTargetName.SetCustomTypeFace(TypefaceStyle.Bold);
            var cancelReplyButton = new Button(Context) { Id = Resource.Id.CancelReplyButton, Text = LocalizationResources.DialogButtonCancel };
            _replyBanner.AddView(replyingToLabel);
            // With width 0 and weight 1, the name takes all the width the label and button leave,
            // which pushes the cancel button to the right end.
            _replyBanner.AddView(replyTargetName, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f) { LeftMargin = padding / 2 });
            _replyBanner.AddView(cancelReplyButton);
            AddView(_replyBanner, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // The attachments list starts hidden and scrolls sideways. Each attachment is inflated
            // from MediaAttachmentViewCell.
            _attachmentsView = new MvxRecyclerView(Context, null) { Id = Resource.Id.AttachmentsCollection, Visibility = ViewStates.Gone };
            _attachmentsView.SetLayoutManager(new MvxGuardedLinearLayoutManager(Context) { Orientation = AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal });
            _attachmentsView.ItemTemplateId = Resource.Layout.MediaAttachmentViewCell;
            AddView(_attachmentsView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            _editor = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            _editor.SetPadding(padding, padding, padding, padding);
            _editor.SetGravity(GravityFlags.CenterVertical);
            _attachButton = new Button(Context) { Id = Resource.Id.AttachButton, Text = LocalizationResources.PostToFeedAttachButtonTitle };
            _attachButton.SetTextColor(colors.AppSecondaryColor.ToPlatformColor());
            _attachButton.SetBackgroundColor(Color.Transparent);
            _commentEditText = new EditText(Context) { Id = Resource.Id.CommentEditText, Hint = LocalizationResources.PostFeedCommentsPlaceholderText, TextSize = AppFontSizes.M };
            _commentEditText.SetTextColor(colors.DefaultTextColor.ToPlatformColor());
            _commentEditText.SetCustomTypeFace();
            _publishButton = new ImageButton(Context) { Id = Resource.Id.PostButton, ContentDescription = LocalizationResources.AddCommentButtonLabel };
            _publishButton.SetImageResource(Resource.Drawable.postbuttonicon24);
            _publishButton.Drawable?.SetColorFilterSrcAtop(colors.AppSecondaryColor.ToPlatformColor(), true);
            // The spinner sits after the publish button and starts hidden. UpdateEditorState shows
            // only one of the two at a time.
            _busySpinner = new ProgressBar(Context) { Id = Resource.Id.Spinner, Visibility = ViewStates.Gone };
            _editor.AddView(_attachButton);
            // As in the banner, a width of 0 with weight 1 lets the comment text fill the space
            // between the attach and publish buttons.
            _editor.AddView(_commentEditText, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));
            _editor.AddView(_publishButton);
            _editor.AddView(_busySpinner);
            AddView(_editor, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // Applies the current editor state to the views that were just created.
            UpdateEditorState();
        }

        /// <summary>
        /// Each button is appended to _toolbar as it is created. The order of the calls is
        /// therefore the left-to-right order, and _toolbar must exist before the first call.
        /// </summary>
        private Button CreateToolbarButton(int id)
        {
            var button = new Button(Context) { Id = id };
            button.SetBackgroundColor(Color.Transparent);
            _toolbar.AddView(button);
            return button;
        }

        /// <summary>
        /// Each binding's source is the data context of BindingContext. Paths that do not resolve
        /// on it leave the target unbound.
        /// </summary>
        private void SetBindings()
        {
            if (BindingContext == null)
            {
                return;
            }

            // The typed set lets expression paths be checked against ISocialFooterBarViewModel.
            // String paths are resolved only at runtime.
            var set = this.CreateBindingSet<SocialFooterBarView, ISocialFooterBarViewModel>();

            // Liking, unliking and the responses belong to the feed item page's view model, not to
            // the footer contract, so they are bound by name; pages without them show the buttons
            // without a command.
            set.Bind(_likeButton).For(v => v.BindVisible()).To(vm => vm.IsLikeEnabled);
            set.Bind(_likeButton).For(v => v.BindClick()).To("LikeToggleCommand");
            // The like button's icon and tint both follow the selected item's IsLiked, through the
            // named value converters.
            set.Bind(_likeButton).For(v => v.BindDrawableLeft()).To("SelectedFeedItem.IsLiked").WithConversion("ToggleLikeButtonIcon");
            set.Bind(_likeButton).For(v => v.BindDrawableTint()).To("SelectedFeedItem.IsLiked").WithConversion("ToggleLikeButtonIconTint");
            set.Bind(_unlikeButton).For(v => v.BindVisible()).To(vm => vm.IsLikeEnabled);
            set.Bind(_unlikeButton).For(v => v.BindClick()).To("UnlikeToggleCommand");
            set.Bind(_responsesButton).For(v => v.BindVisible()).To(vm => vm.IsLikeEnabled);
            set.Bind(_responsesButton).For(v => v.BindClick()).To("ViewResponsesCommand");

            set.Bind(_bookmarkButton).For(v => v.BindClick()).To(vm => vm.BookmarkToggleCommand);
            set.Bind(_bookmarkButton).For(v => v.BindDrawableLeft()).To(vm => vm.IsBookmarked).WithConversion("ToggleBookmarkButtonIcon");
            set.Bind(_bookmarkButton).For(v => v.BindDrawableTint()).To(vm => vm.IsBookmarked).WithConversion("ToggleSocialFooterBarButtonIconTint");

            set.Bind(_offlineButton).For(v => v.BindClick()).To(vm => vm.OfflineStateToggleCommand);
            set.Bind(_offlineButton).For(v => v.BindDrawableLeft()).To(vm => vm.IsAvailableOffline).WithConversion("ToggleDownloadButtonIcon");
            set.Bind(_offlineButton).For(v => v.BindDrawableTint()).To(vm => vm.IsAvailableOffline).WithConversion("ToggleSocialFooterBarButtonIconTint");

            // The banner shows while a comment is the reply target. It shows that comment author's
            // full name, and its cancel button clears the target.
            set.Bind(_replyBanner).For(v => v.BindVisible()).To(vm => vm.IsReplyingToComment);
            set.Bind(_replyBanner.FindViewById<TextView>(Resource.Id.UserName)).To(vm => vm.SelectedReplyTargetComment.AuthorFullName);
            set.Bind(_replyBanner.FindViewById<Button>(Resource.Id.CancelReplyButton)).For(v => v.BindClick()).To(vm => vm.CancelReplyToCommentCommand);

            // The list shows the attachments picked for the new comment and is visible only while
            // there are any.
            set.Bind(_attachmentsView).For(v => v.ItemsSource).To(vm => vm.CommentAttachments);
            set.Bind(_attachmentsView).For(v => v.BindVisible()).To(vm => vm.HasCommentAttachments);

            set.Bind(_attachButton).For(v => v.BindClick()).To(vm => vm.AddCommentAttachmentCommand);
            // With no For, the binding uses the edit text's default property, its text.
            set.Bind(_commentEditText).To(vm => vm.CommentText);
            set.Bind(_publishButton).For(v => v.BindClick()).To(vm => vm.PublishCommentCommand);

            // None of the bindings above take effect until Apply.
            set.Apply();
        }

        /// <summary>
        /// Hidden removes the editor; Disabled keeps it visible but unusable; Busy also swaps the
        /// publish button for a spinner while the comment is being sent.
        /// </summary>
        private void UpdateEditorState()
        {
            // _editor is null when the view was created through the IntPtr constructor, because
            // SetupView never ran.
            if (_editor == null)
            {
                return;
            }

            // For example, Busy keeps the editor visible but disables the text and both buttons,
            // hides the publish button and shows the spinner. Disabled does the same except that
            // the publish button stays in place and the spinner stays hidden.
            var isReady = _commentEditorState == CommentEditorStates.Ready;
            var isBusy = _commentEditorState == CommentEditorStates.Busy;
            _editor.Visibility = _commentEditorState == CommentEditorStates.Hidden ? ViewStates.Gone : ViewStates.Visible;
            _commentEditText.Enabled = isReady;
            _attachButton.Enabled = isReady;
            _publishButton.Enabled = isReady;
            _publishButton.Visibility = isBusy ? ViewStates.Gone : ViewStates.Visible;
            _busySpinner.Visibility = isBusy ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
