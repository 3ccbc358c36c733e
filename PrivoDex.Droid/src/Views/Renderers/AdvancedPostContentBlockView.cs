/*
 * Base of the advanced post block editors, which are built in code: a vertical stack with its own
 * binding context (using the page's inflater) whose data context is the block's data context.
 * Inputs added through AddEditText report focus through BecameFocused, and the delete button
 * runs the data context's delete command.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Droid.Events;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// Subclasses build their inputs in their constructors, after this base constructor has created
    /// BindingContext. Implementing IMvxBindingContextOwner lets their CreateBindingSet calls bind
    /// against that context.
    /// </summary>
    public abstract class AdvancedPostContentBlockView<TContentBlock> : LinearLayout, IAdvancedPostContentBlockView<TContentBlock>, IMvxBindingContextOwner
        where TContentBlock : ChannelFeedItemContentBlock
    {
        /// <summary>
        /// Makes Dispose run once, so bindings are not cleared twice and base disposal is not
        /// repeated.
        /// </summary>
        private bool _disposed;

        protected AdvancedPostContentBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context)
        {
            Orientation = Orientation.Vertical;
            LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Takes the parent context's inflater holder if there is one, otherwise the context
            // itself when it is a holder, otherwise null.
            BindingContext = new MvxAndroidBindingContext(context, parentBindingContext?.LayoutInflaterHolder ?? context as IMvxLayoutInflaterHolder);
        }

        protected AdvancedPostContentBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<AdvancedPostContentBlockFocusedEventArgs> BecameFocused;

        public IMvxBindingContext BindingContext { get; set; }

        public IAdvancedPostContentBlockDataContext<TContentBlock> DataContext
        {
            // Yields null when there is no binding context or its data context is of another type.
            get => BindingContext?.DataContext as IAdvancedPostContentBlockDataContext<TContentBlock>;
            set
            {
                // Needs a non-null BindingContext, which the runtime constructor does not create.
                // The hook runs after the assignment, so overrides read the new value.
                BindingContext.DataContext = value;
                OnDataContextChanged();
            }
        }

        /// <summary>
        /// Hook for subclasses that must refresh state bound outside the binding set. It does
        /// nothing by default.
        /// </summary>
        protected virtual void OnDataContextChanged()
        {
        }

        /// <summary>
        /// Every input gets the shared focus handler, so focusing any of them raises BecameFocused.
        /// Inputs take the full width and wrap their height.
        /// </summary>
        protected EditText AddEditText(int id, string hint, float textSize)
        {
            var editText = new EditText(Context) { Id = id, Hint = hint, TextSize = textSize };
            editText.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
            editText.SetCustomTypeFace();
            editText.FocusChange += EditText_FocusChange;
            AddView(editText, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            return editText;
        }

        protected void AddGuidanceLabel(string text)
        {
            var label = new TextView(Context) { Text = text, TextSize = AppFontSizes.S };
            label.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.AppGrayColor.ToPlatformColor());
            label.SetCustomTypeFace();
            AddView(label);
        }

        /// <summary>
        /// Adds the button that removes this block from the post.
        /// </summary>
        protected void AddDeleteButton()
        {
            // The button is right-aligned, only as wide as its text, and drawn in the warning
            // colour.
            var deleteButton = new Button(Context) { Id = Resource.Id.DeleteButton, Text = LocalizationResources.RemoveReplaceActionsheetRemove };
            deleteButton.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.AppWarnColor.ToPlatformColor());
            deleteButton.SetBackgroundColor(Color.Transparent);
            deleteButton.Click += DeleteButton_Click;
            AddView(deleteButton, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.Right });
        }

        /// <summary>
        /// The event carries the block, or null with no data context, together with the input that
        /// took focus, so a listener knows which block and field is active.
        /// </summary>
        protected void OnBecameFocused(View focusedView)
        {
            BecameFocused?.Invoke(this, new AdvancedPostContentBlockFocusedEventArgs(DataContext?.ContentBlock, focusedView));
        }

        /// <summary>
        /// Bindings are cleared only on an explicit dispose. The finalizer path (disposing false)
        /// skips them and goes straight to base disposal.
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
                BindingContext?.ClearAllBindings();
            }

            base.Dispose(disposing);
        }

        private void EditText_FocusChange(object sender, FocusChangeEventArgs e)
        {
            // Only gaining focus is reported; losing focus raises nothing.
            if (e.HasFocus)
            {
                OnBecameFocused((View)sender);
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // With no data context, no command or CanExecute false, the click does nothing. The
            // command always gets a null parameter.
            var command = DataContext?.DeleteContentBlockCommand;
            if (command?.CanExecute(null) == true)
            {
                command.Execute(null);
            }
        }
    }

    /// <summary>
    /// Base of the image and video block editors: the media attachment cell with its upload
    /// progress, inflated in a binding context of its own whose data context is the block's
    /// attachment.
    /// </summary>
    public abstract class AdvancedPostMediaAttachmentBlockView<TContentBlock> : AdvancedPostContentBlockView<TContentBlock>
        where TContentBlock : ChannelFeedItemContentBlock, IAdvancedPostMediaBlock
    {
        private readonly IMvxAndroidBindingContext _attachmentBindingContext;

        protected AdvancedPostMediaAttachmentBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            _attachmentBindingContext = new MvxAndroidBindingContext(context, ((IMvxAndroidBindingContext)BindingContext).LayoutInflaterHolder);
            _attachmentBindingContext.BindingInflate(Resource.Layout.MediaAttachmentViewCell, this, true);
        }

        protected AdvancedPostMediaAttachmentBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnDataContextChanged()
        {
            _attachmentBindingContext.DataContext = DataContext?.ContentBlock?.MediaAttachment;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _attachmentBindingContext?.ClearAllBindings();
            }

            base.Dispose(disposing);
        }
    }
}
