// Stand-in for AndroidX AppCompat: AppCompatActivity and the AppCompat widgets (Toolbar with a real
// menu, SearchView holding its inner search_src_text EditText, SwitchCompat and the AppCompat
// variants of the framework widgets).
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    [Register("androidx/appcompat/app/AppCompatActivity")]
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    [Register("androidx/appcompat/widget/Toolbar")]
    public class Toolbar : ViewGroup
    {
        readonly MenuImpl _menu = new MenuImpl();
        IOnMenuItemClickListener _menuItemClickListener;

        public Toolbar(Context context) : this(context, null) { }
        public Toolbar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            _menu.ItemSelected = OnMenuItemSelected;
            if (attrs != null && XmlAttributeSet.Get(attrs, "title") is string title) Title = title;
        }

        /// <summary>
        /// Nothing in this stub raises NavigationClick, while the AppCompat Toolbar raises it when
        /// its navigation button is tapped.
        /// </summary>
        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public string Title { get; set; }
        public Color TitleTextColor { get; private set; }
        public Color SubtitleTextColor { get; private set; }
        public void SetTitleTextColor(Color color) => TitleTextColor = color;
        public void SetSubtitleTextColor(Color color) => SubtitleTextColor = color;
        public Drawable Logo { get; set; }
        public Drawable NavigationIcon { get; set; }
        public IMenu Menu => _menu;

        bool OnMenuItemSelected(IMenuItem item)
        {
            var handled = _menuItemClickListener?.OnMenuItemClick(item) ?? false;
            if (MenuItemClick != null)
            {
                MenuItemClick(this, new MenuItemClickEventArgs(true, item));
                handled = true;
            }
            return handled;
        }

        [Register("androidx/appcompat/widget/Toolbar$OnMenuItemClickListener", DoNotGenerateAcw = true)]
        public interface IOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem item); }

        public class NavigationClickEventArgs : EventArgs
        {
            public global::Android.Views.View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    /// <summary>A search box: typing into its inner EditText (id name search_src_text) raises
    /// QueryTextChange; the keyboard's action key there submits a query that is not blank.</summary>
    [Register("androidx/appcompat/widget/SearchView")]
    public class SearchView : LinearLayout
    {
        readonly EditText _searchSrcText;

        public SearchView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public SearchView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            _searchSrcText = new EditText(context) { Id = ResourceIdRegistry.ResolveReference("@+id/search_src_text") };
            _searchSrcText.TextChanged += (s, e) =>
            {
                var args = new QueryTextChangeEventArgs(false, Query);
                QueryTextChange?.Invoke(this, args);
            };
            _searchSrcText.EditorAction += (s, e) =>
            {
                if (Query.Trim().Length > 0) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, Query));
                e.Handled = true;
            };
            AddView(_searchSrcText);
            if (attrs != null && XmlAttributeSet.Get(attrs, "queryHint") is string hint) QueryHint = hint;
        }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public string Query => _searchSrcText?.Text ?? string.Empty;
        public string QueryHint
        {
            get => _searchSrcText?.Hint;
            set { if (_searchSrcText != null) _searchSrcText.Hint = value; }
        }

        /// <summary>Sets the query text and, when submit is true, submits it as the keyboard's search key would.</summary>
        public void SetQuery(string query, bool submit)
        {
            _searchSrcText.Text = query;
            // Raises QueryTextSubmit even for an empty or blank query, while AppCompat's
            // SearchView submits only when the query is not empty.
            if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, Query));
        }

        public override bool RequestFocus() => _searchSrcText.RequestFocus();

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; }
            public bool Handled { get; set; }
            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; }
            public bool Handled { get; set; }
            public string Query { get; }
        }
    }

    [Register("androidx/appcompat/widget/AppCompatTextView")]
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    [Register("androidx/appcompat/widget/AppCompatButton")]
    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AppCompatButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("androidx/appcompat/widget/AppCompatImageButton")]
    public class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    [Register("androidx/appcompat/widget/SwitchCompat")]
    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ColorStateList ThumbTintList { get; set; }
        public ColorStateList TrackTintList { get; set; }
    }
}

namespace AndroidX.AppCompat.View.Menu
{
    /// <summary>AppCompat's menu implementation; the stand-in's menus are plain MenuImpl menus.</summary>
    [Register("androidx/appcompat/view/menu/MenuBuilder")]
    public class MenuBuilder : MenuImpl
    {
        /// <summary>
        /// The context is not kept, unlike AppCompat's MenuBuilder, which stores it.
        /// </summary>
        public MenuBuilder(Context context) { }
    }
}
