/*
 * Editor of an advanced post's text block. The input shows the block's HTML as plain text, and
 * every edit is written back to the block as Quill paragraph HTML. QuilljsToolbar is a separate
 * strip, which the page places in its toolbar frame; it is shown while this block's input has the
 * focus, and its Done item ends editing.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    /// <summary>
    /// Not bound through a binding set: the text is copied in by OnDataContextChanged and written
    /// back by the TextChanged handler.
    /// </summary>
    public class AdvancedPostTextBlockView : AdvancedPostContentBlockView<ChannelFeedItemTextBlock>
    {
        private readonly EditText _textEditText;
        /// <summary>
        /// True only while OnDataContextChanged loads the block's text, so the resulting
        /// TextChanged is not written back.
        /// </summary>
        private bool _isLoadingText;

        public AdvancedPostTextBlockView(Context context, IMvxAndroidBindingContext parentBindingContext) : base(context, parentBindingContext)
        {
            _textEditText = AddEditText(Resource.Id.HtmlText, null, AppFontSizes.M);
            _textEditText.TextChanged += TextEditText_TextChanged;
            // This runs besides the base class's focus handler, so focusing both raises
            // BecameFocused and shows the toolbar.
            _textEditText.FocusChange += TextEditText_FocusChange;
            AddDeleteButton();

            // The toolbar is created but never added to this view; it appears only where the page
            // places it.
            QuilljsToolbar = CreateToolbar(context);
        }

        protected AdvancedPostTextBlockView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public View QuilljsToolbar { get; }

        public static AdvancedPostTextBlockView LoadView(ViewGroup parent, IMvxAndroidBindingContext bindingContext)
        {
            return new AdvancedPostTextBlockView(parent.Context, bindingContext);
        }

        protected override void OnDataContextChanged()
        {
            // Setting Text raises TextChanged at once. Without the flag, the stripped text would
            // be converted back and overwrite the block's HTML just from loading it.
            _isLoadingText = true;
            _textEditText.Text = HtmlParsingUtils.StripHtmlTags(DataContext?.ContentBlock?.Text);
            _isLoadingText = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The field is null after the runtime constructor, hence the check before
            // unsubscribing.
            if (disposing && _textEditText != null)
            {
                _textEditText.TextChanged -= TextEditText_TextChanged;
                _textEditText.FocusChange -= TextEditText_FocusChange;
            }

            base.Dispose(disposing);
        }

        private View CreateToolbar(Context context)
        {
            // Starts Gone and becomes visible only when the input gains focus.
            var toolbar = new LinearLayout(context) { Orientation = Orientation.Horizontal, Visibility = ViewStates.Gone };
            toolbar.SetGravity(GravityFlags.CenterVertical | GravityFlags.Right);
            toolbar.SetBackgroundColor(Color.White);
            var doneButton = new Button(context) { Id = Resource.Id.DoneButton, Text = LocalizationResources.DoneButtonTitle };
            doneButton.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.AppSecondaryColor.ToPlatformColor());
            doneButton.SetBackgroundColor(Color.Transparent);
            doneButton.Click += (sender, e) => EndEditing();
            toolbar.AddView(doneButton);
            return toolbar;
        }

        private void EndEditing()
        {
            // Clearing focus raises FocusChange with HasFocus false, which hides the toolbar. The
            // soft keyboard is then hidden separately.
            _textEditText.ClearFocus();
            var inputManager = Context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            inputManager?.HideSoftInputFromWindow(_textEditText.WindowToken, HideSoftInputFlags.None);
        }

        private void TextEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Edits are dropped while loading or when no block is bound.
            if (_isLoadingText || DataContext?.ContentBlock == null)
            {
                return;
            }

            // Each change converts the whole input again and replaces the block's Text, not just
            // the changed part.
            DataContext.ContentBlock.Text = QuillUtility.ConvertToQuillFormat(_textEditText.Text);
        }

        private void TextEditText_FocusChange(object sender, FocusChangeEventArgs e)
        {
            QuilljsToolbar.Visibility = e.HasFocus ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
