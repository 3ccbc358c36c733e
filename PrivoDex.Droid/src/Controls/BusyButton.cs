/*
 * Builds a bindable button from a RelativeLayout holding a centered icon, a label to its right and
 * a centered indeterminate spinner. Initialize creates the three child views, then reads the
 * styled attributes through the public properties, whose setters update the children only when a
 * value changes. IsBusy swaps the icon for the spinner and greys the label, and a click on the
 * layout runs ClickCommand only when it can execute. The command's CanExecuteChanged event keeps
 * the icon's enabled state in step, and Dispose detaches the handlers before releasing the child
 * views.
 */
using System;
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using static Android.Views.ViewGroup.LayoutParams;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// Represets a button control with content which has a textview and an icon.
    /// Shows a progress when the button is current in busy mode.
    /// </summary>
    [Register("privodex.droid.controls.BusyButton")]
    public class BusyButton : RelativeLayout
    {
        public BusyButton(Context context) : this (context, null)
        {

        }

        public BusyButton(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {

        }

        /// <summary>
        /// Both public constructors end here, so Initialize runs for code-created and XML-inflated
        /// instances; the JNI constructor skips it and leaves the child views null.
        /// </summary>
        public BusyButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        [MvxSetToNullAfterBinding]
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // Setters compare with the stored value first, so handlers run only on real
                // changes; an initial IsBusy of false in Initialize does nothing, and the spinner
                // keeps the Gone state from its initializer.
                if (_isBusy == value)
                    return;

                _isBusy = value;
                OnIsBusyChanged();
            }
        }

        [MvxSetToNullAfterBinding]
        public int IconResource
        {
            get => _iconResource;
            set
            {
                if (_iconResource == value)
                    return;

                _iconResource = value;
                OnIconResourceChanged();
            }
        }

        /// <summary>
        /// Starts as black, so a black iconTint attribute in Initialize matches it and
        /// OnIconTintChanged is skipped.
        /// </summary>
        private Color _iconTint = Color.Black;

        [MvxSetToNullAfterBinding]
        public Color IconTint
        {
            get => _iconTint;
            set
            {
                if (_iconTint == value)
                    return;

                _iconTint = value;
                OnIconTintChanged();
            }
        }

        [MvxSetToNullAfterBinding]
        public IMvxCommand ClickCommand
        {
            get => _clickCommand;
            set
            {
                if (_clickCommand == value)
                    return;

                // The old command's handler is removed before the new one is attached, so a
                // replaced command no longer updates this button.
                if (_clickCommand != null)
                {
                    _clickCommand.CanExecuteChanged -= ClickCommand_CanExecuteChanged;
                }

                _clickCommand = value;

                if (_clickCommand != null)
                {
                    _clickCommand.CanExecuteChanged += ClickCommand_CanExecuteChanged;
                }

                // Also runs when the new command is null, which disables the icon.
                OnClickCommandCanExecuteChanged();
            }
        }

        [MvxSetToNullAfterBinding]
        public int TextSize
        {
            get => _textSize;
            set
            {
                if (_textSize == value)
                    return;

                _textSize = value;
                OnTextSizeChanged();
            }
        }

        /// <summary>
        /// The label color used whenever the button is not busy; SetTextColor updates it and
        /// OnIsBusyChanged restores it.
        /// </summary>
        private Color _textColor = Color.Black;

        [MvxSetToNullAfterBinding]
        public string Text
        {
            get => _text;
            set
            {
                if (_text == value)
                    return;

                _text = value;
                OnTextChanged();
            }
        }

        /// <summary>
        /// Set the color
        /// </summary>
        /// <param name="color"> Button Text color</param>
        public void SetTextColor (Color color)
        {
            // Applied at once even while busy, so a call during the busy state replaces the grey
            // until IsBusy next changes.
            _textColor = color;
            _label.SetTextColor(_textColor);
        }

        #region Overrides

        protected BusyButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                // Handlers are detached first so a live command cannot call back into a disposed
                // button.
                Click -= BusyButton_Click;
                if (_clickCommand != null)
                {
                    _clickCommand.CanExecuteChanged -= ClickCommand_CanExecuteChanged;
                }
                _clickCommand = null;

                _spinner.Dispose();
                _spinner = null;
                _icon.Dispose();
                _icon = null;
                _label.Dispose();

                _label = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private

        private bool _disposed;

        private ImageView _icon;
        private ProgressBar _spinner;
        private TextView _label;
        private int _iconResource;
        private int _textSize;
        private IMvxCommand _clickCommand;
        private bool _isBusy;
        private string _text;

        private void Initialize(IAttributeSet attrs)
        {
            // The typed array must be recycled, so the finally block releases it even if building
            // a child view or reading an attribute throws.
            var array = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.BusyBytton, 0, 0);
            try
            {
                // The icon needs a generated id because the label's RightOf rule below refers to
                // it.
                _icon = new ImageView(Context)
                {
                    Background = null,
                    Clickable = false,
                    Id = GenerateViewId()
                };

                _icon.SetMinimumWidth(0);
                _icon.SetMinimumHeight(0);
                _icon.SetPadding(0, 0, 0, 0);

                var iconLayoutParams = new LayoutParams(WrapContent, WrapContent);
                iconLayoutParams.AddRule(LayoutRules.CenterInParent);
                AddView(_icon, iconLayoutParams);

                _label = new TextView(Context)
                {
                    Clickable = false
                };

                _label.SetCustomTypeFace();

                var labelLayoutParams = new LayoutParams(WrapContent, WrapContent);
                labelLayoutParams.AddRule(LayoutRules.CenterVertical);
                labelLayoutParams.AddRule(LayoutRules.RightOf, _icon.Id);
                AddView(_label, labelLayoutParams);

                _spinner = new ProgressBar(Context)
                {
                    Indeterminate = true,
                    IndeterminateTintList = ContextCompat.GetColorStateList(Context, Resource.Color.DarkProgressbar),
                    IndeterminateTintMode = PorterDuff.Mode.SrcAtop,
                    Clickable = false,
                    Visibility = ViewStates.Gone
                };

                var spinnerLayoutParams = new LayoutParams(WrapContent, WrapContent);
                spinnerLayoutParams.AddRule(LayoutRules.CenterInParent);
                AddView(_spinner, spinnerLayoutParams);

                // Values go through the properties only after all three children exist, so each
                // handler runs against created views; IconResource comes before IconTint so the
                // tint handler finds the loaded drawable.
                IsBusy = array.GetBoolean(Resource.Styleable.BusyBytton_isBusy, false);
                IconResource = array.GetResourceId(Resource.Styleable.BusyBytton_icon, 0);
                IconTint = array.GetColor(Resource.Styleable.BusyBytton_iconTint, (int) Color.Black);
                Text = array.GetText(Resource.Styleable.BusyBytton_text);
                // Default of 18 pixels; the value is later applied to the label in pixels.
                TextSize = array.GetDimensionPixelSize(Resource.Styleable.BusyBytton_textSize, 18);
                SetTextColor (array.GetColor(Resource.Styleable.BusyBytton_textColor, (int)Color.Black));

                // A positive contentSpacing becomes right padding on the icon, widening the gap to
                // the label on its right; zero keeps the padding cleared above.
                var spacing = array.GetDimensionPixelSize(Resource.Styleable.BusyBytton_contentSpacing, 0);
                if (spacing > 0)
                {
                    _icon.SetPadding(0, 0, spacing, 0);
                }

                // The handler is on the whole layout; the children are not clickable, so taps on
                // them fall through to it.
                Click += BusyButton_Click;
            }
            finally
            {
                array.Recycle();
            }
        }

        private void OnIsBusyChanged()
        {
            // Busy hides the icon with Invisible rather than Gone, so the label, laid out right of
            // the icon, keeps its place while the spinner shows.
            if (IsBusy)
            {
                _icon.Visibility = ViewStates.Invisible;
                _spinner.Visibility = ViewStates.Visible;
                _label.SetTextColor(Color.LightGray);
            }
            else
            {
                _icon.Visibility = ViewStates.Visible;
                _spinner.Visibility = ViewStates.Invisible;
                _label.SetTextColor(_textColor);
            }
        }

        private void OnIconResourceChanged()
        {
            _icon.SetImageResource(IconResource);

            // The spinner's layout params take the drawable's intrinsic size so it covers the
            // icon's area; with no drawable the spinner matches the parent.
            var iconLayoutParams = _spinner.LayoutParameters;
            if (_icon.Drawable == null)
            {
                iconLayoutParams.Width = MatchParent;
                iconLayoutParams.Height = MatchParent;
            }
            else
            {
                iconLayoutParams.Width = _icon.Drawable.IntrinsicWidth;
                iconLayoutParams.Height = _icon.Drawable.IntrinsicHeight;
            }

            _spinner.LayoutParameters = iconLayoutParams;
        }

        private void OnIconTintChanged()
        {
            // Tint applies only to the drawable loaded now; a later IconResource change does not
            // reapply it.
            if (_icon.Drawable == null)
                return;

            _icon.Drawable.SetColorFilterSrcAtop(IconTint, true);
        }

        private void OnTextSizeChanged()
        {
            // Px units match the pixel size read by GetDimensionPixelSize in Initialize, so bound
            // values are also taken as raw pixels.
            _label.SetTextSize(ComplexUnitType.Px, TextSize);
        }

        private void OnTextChanged()
        {
            _label.Text = Text;
        }

        private void OnClickCommandCanExecuteChanged()
        {
            // Only the icon's enabled state follows the command; clicks are still filtered by
            // CanExecute in BusyButton_Click.
            _icon.Enabled = ClickCommand?.CanExecute(null) ?? false;
        }

        private void ClickCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            OnClickCommandCanExecuteChanged();
        }

        private void BusyButton_Click(object sender, EventArgs e)
        {
            // With no command, or one that cannot execute, the click is ignored; the command
            // always receives a null parameter.
            if (_clickCommand == null || !_clickCommand.CanExecute(null))
                return;

            _clickCommand.Execute(null);
        }

        #endregion
    }
}
