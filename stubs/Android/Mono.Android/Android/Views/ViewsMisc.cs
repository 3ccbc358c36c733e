// Stand-in for the smaller android.view types: gravity, menus, motion events, windows, displays,
// TextureView/Surface, ViewPropertyAnimator (applies end values at once) and the input method manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, FillVertical = 112,
        CenterHorizontal = 1, FillHorizontal = 7, Center = 17, Fill = 119, Start = 8388611, End = 8388613,
    }

    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    [Register("android/view/KeyEvent")]
    public class KeyEvent : Java.Lang.Object
    {
        public KeyEventActions Action { get; }
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }

    [Register("android/view/MotionEvent")]
    public sealed class MotionEvent : Java.Lang.Object
    {
        float _x, _y;
        public MotionEventActions Action { get; private set; }
    }

    [Register("android/view/MenuItem", DoNotGenerateAcw = true)]
    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        bool IsChecked { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        bool IsCheckable { get; }
        string TitleFormatted { get; }
        Drawable Icon { get; }
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        void SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
    }

    [Register("android/view/MenuItem$OnMenuItemClickListener", DoNotGenerateAcw = true)]
    public interface IMenuItemOnMenuItemClickListener
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    [Register("android/view/Menu", DoNotGenerateAcw = true)]
    public interface IMenu
    {
        int Size();
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        void Clear();
    }

    /// <summary>A plain menu holding its items; <see cref="PerformIdentifierAction"/> clicks one.</summary>
    public class MenuImpl : Java.Lang.Object, IMenu
    {
        readonly List<Item> _items = new List<Item>();

        /// <summary>Raised after an item's own click listener, with the listener's result.</summary>
        public Func<IMenuItem, bool> ItemSelected { get; set; }
        public event EventHandler Changed;

        public int Size() => _items.Count;
        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new Item(this) { ItemId = itemId, GroupId = groupId, Order = order, TitleFormatted = title };
            var index = _items.FindLastIndex(i => i.Order <= order) + 1;
            _items.Insert(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
            return item;
        }
        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => _items[index];
        public void Clear()
        {
            _items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }
        public IReadOnlyList<IMenuItem> Items => _items;

        /// <summary>Clicks the item with this id: its own listener first, then <see cref="ItemSelected"/>.</summary>
        public bool PerformIdentifierAction(int id) => PerformItemAction(FindItem(id));

        /// <summary>Clicks this item of the menu, as a tap on it would.</summary>
        public bool PerformItemAction(IMenuItem menuItem)
        {
            if (!(menuItem is Item item) || !item.IsEnabled || !item.IsVisible) return false;
            if (item.ClickListener != null && item.ClickListener.OnMenuItemClick(item)) return true;
            return ItemSelected?.Invoke(item) ?? false;
        }

        internal void OnChecked(Item item)
        {
            // Every checkable item is treated here as exclusive: checking one unchecks all others
            // with the same GroupId, including the default group 0. Android unchecks the rest only
            // in a group made exclusive with SetGroupCheckable.
            if (!item.IsCheckable) return;
            foreach (var other in _items)
                if (other != item && other.GroupId == item.GroupId) other.IsChecked = false;
        }

        internal sealed class Item : Java.Lang.Object, IMenuItem
        {
            readonly MenuImpl _menu;
            public Item(MenuImpl menu) { _menu = menu; }
            public int ItemId { get; set; }
            public int GroupId { get; set; }
            public int Order { get; set; }
            public bool IsChecked { get; set; }
            public bool IsEnabled { get; private set; } = true;
            public bool IsVisible { get; private set; } = true;
            public bool IsCheckable { get; set; }
            public string TitleFormatted { get; set; }
            public Drawable Icon { get; private set; }
            public int IconResource { get; private set; }
            public ShowAsAction ShowAsAction { get; private set; }
            public IMenuItemOnMenuItemClickListener ClickListener { get; private set; }
            public IMenuItem SetChecked(bool @checked)
            {
                IsChecked = @checked;
                if (@checked) _menu.OnChecked(this);
                return this;
            }
            public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
            public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
            public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
            public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; Icon = iconRes == 0 ? null : new Drawable { ResourceId = iconRes }; return this; }
            public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
            public void SetShowAsAction(ShowAsAction actionEnum) => ShowAsAction = actionEnum;
            public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener l) { ClickListener = l; return this; }
            public override string ToString() => TitleFormatted;
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128, Fullscreen = 1024, LayoutNoLimits = 512, Secure = 8192,
        TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

    /// <summary>A window keeps its flags, colours and soft-input mode.</summary>
    [Register("android/view/Window")]
    public class Window : Java.Lang.Object
    {
        public Window(Context context) { Context = context; }
        public Context Context { get; }
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }
        public Color StatusBarColor { get; private set; }
        View _decorView;
        /// <summary>The window's root view, attached to the window.</summary>
        public View DecorView
        {
            get => _decorView;
            internal set
            {
                _decorView?.SetWindowRoot(false);
                _decorView = value;
                value?.SetWindowRoot(true);
            }
        }
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }

    [Register("android/view/WindowManager", DoNotGenerateAcw = true)]
    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The window manager of the stand-in phone: one display.</summary>
    public class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public static readonly WindowManagerImpl Instance = new WindowManagerImpl();
        public Display DefaultDisplay { get; } = new Display();
    }

    [Register("android/view/Display")]
    public sealed class Display : Java.Lang.Object
    {
        internal Display() { }
        /// <summary>The metrics every display query reports; change to simulate another screen.</summary>
        public static DisplayMetrics Metrics { get; } = new DisplayMetrics();
        /// <summary>
        /// Every display copies the one static Metrics object, so a change to it shows on all
        /// displays at once. A real device reports each display's own size.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Metrics);
    }

    [Register("android/view/Surface")]
    public class Surface : Java.Lang.Object
    {
        public Surface(SurfaceTexture surfaceTexture) { SurfaceTexture = surfaceTexture; }
        public SurfaceTexture SurfaceTexture { get; }
    }

    /// <summary>A texture view; the surface becomes available when <see cref="MakeSurfaceAvailable"/> is called.</summary>
    [Register("android/view/TextureView")]
    public class TextureView : View
    {
        public TextureView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public SurfaceTexture SurfaceTexture { get; private set; }
        public bool IsAvailable => SurfaceTexture != null;
        public event EventHandler<SurfaceTextureAvailableEventArgs> SurfaceTextureAvailable;
        public event EventHandler<SurfaceTextureSizeChangedEventArgs> SurfaceTextureSizeChanged;
        public event EventHandler<SurfaceTextureDestroyedEventArgs> SurfaceTextureDestroyed;

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (SurfaceTexture != null)
                SurfaceTextureSizeChanged?.Invoke(this, new SurfaceTextureSizeChangedEventArgs(SurfaceTexture, w, h));
        }

        protected internal override void OnDetachedFromWindow()
        {
            if (SurfaceTexture != null)
                SurfaceTextureDestroyed?.Invoke(this, new SurfaceTextureDestroyedEventArgs(SurfaceTexture));
            SurfaceTexture = null;
            base.OnDetachedFromWindow();
        }

        public class SurfaceTextureAvailableEventArgs : EventArgs
        {
            public SurfaceTextureAvailableEventArgs(SurfaceTexture surface, int width, int height) { Surface = surface; Width = width; Height = height; }
            public SurfaceTexture Surface { get; }
            public int Width { get; }
            public int Height { get; }
        }
        public class SurfaceTextureSizeChangedEventArgs : SurfaceTextureAvailableEventArgs
        {
            public SurfaceTextureSizeChangedEventArgs(SurfaceTexture surface, int width, int height) : base(surface, width, height) { }
        }
        public class SurfaceTextureDestroyedEventArgs : EventArgs
        {
            public SurfaceTextureDestroyedEventArgs(SurfaceTexture surface) { Surface = surface; }
            public SurfaceTexture Surface { get; }
        }
    }

    /// <summary>Collects target values and applies them all when started (on the next UI turn or on Start()).</summary>
    [Register("android/view/ViewPropertyAnimator")]
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View _view;
        readonly List<Action<View>> _changes = new List<Action<View>>();
        Android.Animation.Animator.IAnimatorListener _listener;
        Action _startAction, _endAction;
        bool _scheduled;

        internal ViewPropertyAnimator(View view) { _view = view; }

        ViewPropertyAnimator Change(Action<View> change)
        {
            _changes.Add(change);
            if (!_scheduled)
            {
                _scheduled = true;
                _view.Post(Start);
            }
            return this;
        }

        public ViewPropertyAnimator Alpha(float value) => Change(v => v.Alpha = value);
        public ViewPropertyAnimator SetDuration(long duration) { Duration = duration; return this; }
        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener) { _listener = listener; return this; }
        public long Duration { get; private set; } = 300;

        /// <summary>
        /// Duration is never read. The collected end values are set within this call, and the
        /// listener's OnAnimationStart and OnAnimationEnd run back to back with a new ValueAnimator
        /// that never runs. Android animates over the duration and calls OnAnimationEnd only when
        /// it finishes.
        /// </summary>
        public void Start()
        {
            if (_changes.Count == 0) return;
            var changes = _changes.ToList();
            _changes.Clear();
            var animator = new Android.Animation.ValueAnimator();
            _startAction?.Invoke();
            _listener?.OnAnimationStart(animator);
            foreach (var change in changes) change(_view);
            _listener?.OnAnimationEnd(animator);
            _endAction?.Invoke();
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeMaskAction = 255 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    [Flags]
    public enum ShowFlags { None = 0, Implicit = 1, Forced = 2 }

    /// <summary>The keyboard: remembers whether it is shown.</summary>
    [Register("android/view/inputmethod/InputMethodManager")]
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public static readonly InputMethodManager Instance = new InputMethodManager();
        public bool IsKeyboardShown { get; private set; }
        /// <summary>
        /// The window token and flags are ignored, so any call hides the keyboard and returns
        /// whether it was shown. Android acts only for the window that holds the input focus and
        /// otherwise returns false.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            var was = IsKeyboardShown;
            IsKeyboardShown = false;
            return was;
        }
        /// <summary>
        /// The view and flags are ignored and the result is always true. Android returns false when
        /// the view is not the one the input method is serving.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            IsKeyboardShown = true;
            return true;
        }
    }
}
