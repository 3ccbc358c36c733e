/*
 * Renders one comment: an author avatar and name, the date, the text, reply controls and a grid of
 * attachments inside a rounded bubble. The view takes the binding context active during inflation
 * and reads its data context as a CommentViewModel. Styling, click listeners and the bubble color
 * binding are set up when inflation finishes. Click handlers call the view model's commands
 * directly. The bubble color follows whether the comment is selected as a reply target.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Converters;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.Utilities.Platform.Navigation;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using FFImageLoading.Transformations;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Xamarin.Essentials;
using PrivoDex.Droid.ViewModels;
using MvvmCross.Navigation;
using Newtonsoft.Json.Linq;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Controls.Droid.Views;

namespace PrivoDex.Droid.Views.Renderers
{
    public class CommentView : LinearLayout, IMvxBindingContextOwner
    {
        IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        // IMvxBindingContextOwner members

		public IMvxBindingContext BindingContext { get; set; }

		/// <summary>
		/// Returns null when the data context is missing or is not a CommentViewModel; every click
		/// handler then does nothing.
		/// </summary>
		public CommentViewModel ViewModel => (BindingContext?.DataContext as CommentViewModel);

		// Initialization

		public CommentView(Context context)
            : this(context, null)
        {
        }

        public CommentView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }
        public CommentView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // The inflating parent's context supplies the CommentViewModel that ViewModel and the
            // bubble binding read.
            this.BindingContext = BindingContext = MvxAndroidBindingContextHelpers.Current();
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            View bubbleBackground = FindViewById<View>(Resource.Id.BubbleBackground);
            // One drawable is kept so the binding below can recolor it in place.
            GradientDrawable bubbleDrawable = new GradientDrawable();
            // The radius of 15 is applied as given, with no density scaling.
            bubbleDrawable.SetCornerRadius(15);
            bubbleDrawable.SetColor(Colors.AppCommentBackgroundColor.ToPlatformColor());
            bubbleBackground.Background = bubbleDrawable;

            MvxCachedImageView avatarImageView = FindViewById<MvxCachedImageView>(Resource.Id.AuthorAvatar);
            avatarImageView.DownsampleWidth = this.Context.Resources.GetDimension(Resource.Dimension.CommentAuthorAvatarSize);
            avatarImageView.DownsampleHeight = this.Context.Resources.GetDimension(Resource.Dimension.CommentAuthorAvatarSize);
            avatarImageView.LoadingPlaceholderImagePath = "res:defaultuserprofile.png";
            avatarImageView.ErrorPlaceholderImagePath = "res:defaultuserprofile.png";
            avatarImageView.Transformations.Add(new CircleTransformation());

            // The avatar and the author name share one handler, so either opens the author's
            // profile.
            avatarImageView.SetOnClickListener(new ViewOnClickListener(OnShowAuthorProfileClick_Handler));

            TextView authorName = FindViewById<TextView>(Resource.Id.AuthorName);
            authorName.TextSize = AppFontSizes.M;
            authorName.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            authorName.SetCustomTypeFace(TypefaceStyle.Bold);

            authorName.SetOnClickListener(new ViewOnClickListener(OnShowAuthorProfileClick_Handler));

            TextView publishedDateText = FindViewById<TextView>(Resource.Id.PublishedDate);
            publishedDateText.TextSize = AppFontSizes.S;
            publishedDateText.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            publishedDateText.SetCustomTypeFace();

            TextView commentText = FindViewById<TextView>(Resource.Id.CommentText);
            commentText.TextSize = AppFontSizes.M;
            commentText.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            commentText.SetCustomTypeFace();

            Button replyButton = FindViewById<Button>(Resource.Id.ReplyButton);
            replyButton.Text = LocalizationResources.ReplyButtonTitle;
            replyButton.TextSize = AppFontSizes.S;
            replyButton.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            replyButton.SetCustomTypeFace();
            replyButton.SetOnClickListener(new ViewOnClickListener(OnCommentReplyClick_Handler));

            Button seeAllRepliesButton = FindViewById<Button>(Resource.Id.SeeAllRepliesButton);
            seeAllRepliesButton.TextSize = AppFontSizes.S;
            seeAllRepliesButton.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            seeAllRepliesButton.SetCustomTypeFace(TypefaceStyle.Bold);
            seeAllRepliesButton.SetOnClickListener(new ViewOnClickListener(OnShowAllRypliesClick_Handler));


            MvxRecyclerView attachmentsCollection = FindViewById<MvxRecyclerView>(Resource.Id.AttachmentsCollection);
            // Attachments are laid out three per row.
            MvxGuardedGridLayoutManager attachmentsLayoutManager = new MvxGuardedGridLayoutManager(this.Context, 3);
            attachmentsCollection.SetLayoutManager(attachmentsLayoutManager);

            var bindingSet = this.CreateBindingSet<CommentView, CommentViewModel>();
            // The bubble color animates between the comment background darkened by 0.1 brightness
            // and the plain background, as IsSelectedAsReplyTarget changes.
            bindingSet.Bind(bubbleDrawable).For(drawable => drawable.BindColorAnimated())
                                             .To(c => c.Comment.IsSelectedAsReplyTarget)
                                             .WithConversion(
                                                new ToggleValueConverter<Color>(Colors.AppCommentBackgroundColor.WithBrightness(-0.1f).ToPlatformColor(), 
                                                                                Colors.AppCommentBackgroundColor.ToPlatformColor()))
                                             .WithFallback(Colors.AppCommentBackgroundColor.ToPlatformColor());
            bindingSet.Apply();
        }

        protected CommentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void OnShowAuthorProfileClick_Handler(object sender, EventArgs args)
        {
			// The profile command gets the author's id, not the whole comment.
			ViewModel?.ShowAuthorProfileCommand.Execute(ViewModel.Comment.AuthorId);
		}
        void OnCommentReplyClick_Handler(object sender, EventArgs args)
        {
			// The reply command gets the whole comment so the view model knows which comment is
			// being answered.
			ViewModel?.ReplyCommand.Execute(ViewModel.Comment);
		}
        void OnShowAllRypliesClick_Handler(object sender, EventArgs args)
        {
            // Like reply, this passes the full comment, whose replies are to be listed.
            ViewModel?.ShowAllRepliesCommand.Execute(ViewModel.Comment);
        }
    }
}
