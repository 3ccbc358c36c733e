// Stand-in for android.widget.TextView and its family (EditText, Button, CompoundButton, CheckBox):
// text, hint, colours, typeface and checked state are kept; text changes raise
// the TextChanged/AfterTextChanged events and checked changes raise CheckedChange.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}

namespace Android.Widget
{
    [Register("android/widget/TextView")]
    public class TextView : View
    {
        ICharSequence _text;
        ColorStateList _textColors = ColorStateList.ValueOf(Color.Black);
        readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        readonly Drawable[] _compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            var text = XmlAttributeSet.Get(attrs, "text");
            if (text != null) Text = text;
            var hint = XmlAttributeSet.Get(attrs, "hint");
            if (hint != null) Hint = hint;
            var size = XmlAttributeSet.Get(attrs, "textSize");
            if (size != null) TextSize = ViewGroup.LayoutParams.ParseDimension(size);
            var color = XmlAttributeSet.Get(attrs, "textColor");
            if (color != null && color.StartsWith("#")) SetTextColor(Color.ParseColor(color));
            var maxLines = XmlAttributeSet.Get(attrs, "maxLines");
            if (maxLines != null && int.TryParse(maxLines, out var ml)) MaxLines = ml;
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public string Text
        {
            get => _text?.ToString() ?? string.Empty;
            set => TextFormatted = value == null ? null : new Java.Lang.String(value);
        }

        public virtual ICharSequence TextFormatted
        {
            get => _text ?? new Java.Lang.String(string.Empty);
            set
            {
                var before = _text?.ToString() ?? string.Empty;
                var after = value?.ToString() ?? string.Empty;
                // Setting the same object returns before any event, and setting equal text returns
                // before TextChanged and AfterTextChanged. Android's SetText notifies its watchers
                // even when the text is unchanged.
                if (before == after && ReferenceEquals(_text, value)) return;
                var old = _text ?? new Java.Lang.String(string.Empty);
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(before, 0, before.Length, after.Length));
                foreach (var w in _watchers.ToArray()) w.BeforeTextChanged(old, 0, before.Length, after.Length);
                _text = value;
                if (before == after) return;
                OnTextChanged(new Java.Lang.String(after), 0, before.Length, after.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(after, 0, before.Length, after.Length));
                foreach (var w in _watchers.ToArray()) w.OnTextChanged(TextFormatted, 0, before.Length, after.Length);
                var editable = EditableText;
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
                foreach (var w in _watchers.ToArray()) w.AfterTextChanged(editable);
            }
        }
        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        /// <summary>
        /// Each read builds a new copy of Text, so edits to the returned object never reach the
        /// view. Android's EditText hands out its live buffer, and a plain TextView gives null.
        /// </summary>
        public virtual IEditable EditableText => new SpannableStringBuilder(Text);

        /// <summary>Raises EditorAction as pressing the keyboard's action key would.</summary>
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            var e = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, e);
            return e.Handled;
        }

        public string Hint { get => HintFormatted?.ToString(); set => HintFormatted = value == null ? null : new Java.Lang.String(value); }
        public ICharSequence HintFormatted { get; set; }
        public ColorStateList HintTextColors { get; private set; }
        public void SetHintTextColor(Color color) => HintTextColors = ColorStateList.ValueOf(color);

        public float TextSize { get; set; } = 14f;
        /// <summary>
        /// The unit is ignored and the number is stored as given. Android converts it by the unit
        /// into pixels before storing it.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetTextColor(Color color) => _textColors = ColorStateList.ValueOf(color);
        public void SetTextColor(ColorStateList colors) => _textColors = colors;

        public Typeface Typeface { get; set; } = Typeface.Default;
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
        public virtual void SetTypeface(Typeface tf) => Typeface = tf;
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public int MaxLines { get; set; } = int.MaxValue;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public bool IsSingleLine { get; private set; }
        public void SetSingleLine(bool singleLine) { IsSingleLine = singleLine; if (singleLine) MaxLines = 1; }
        public bool IsAllCaps { get; private set; }
        public void SetAllCaps(bool allCaps) => IsAllCaps = allCaps;
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public Drawable[] GetCompoundDrawables() => (Drawable[])_compoundDrawables.Clone();
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            _compoundDrawables[0] = left; _compoundDrawables[1] = top; _compoundDrawables[2] = right; _compoundDrawables[3] = bottom;
        }
        /// <summary>
        /// Bounds are not set to each drawable's intrinsic size as Android does; the drawables are
        /// stored untouched.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) =>
            SetCompoundDrawables(left, top, right, bottom);
        public virtual ColorStateList CompoundDrawableTintList { get; set; }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    [Register("android/widget/EditText")]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; FocusableInTouchMode = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; FocusableInTouchMode = true; }
    }

    [Register("android/widget/Button")]
    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; Focusable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; Focusable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; Focusable = true; }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("android/widget/CompoundButton")]
    public abstract class CompoundButton : Button
    {
        bool _checked;
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override void ReadAttributes(IAttributeSet attrs)
        {
            base.ReadAttributes(attrs);
            if (XmlAttributeSet.Get(attrs, "checked") == "true") Checked = true;
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener _listener;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                _listener?.OnCheckedChanged(this, value);
            }
        }
        public virtual void Toggle() => Checked = !Checked;

        /// <summary>A tap toggles the checked state, then raises Click.</summary>
        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // Always returns true. Android returns what the base PerformClick returned, which is
            // false when no click listener is set.
            return true;
        }

        public ColorStateList ButtonTintList { get; set; }

        public interface IOnCheckedChangeListener { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    [Register("android/widget/CheckBox")]
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
