// Stand-in for Google Material components used by the app: BottomNavigationView (a real menu whose
// item taps go to the selection listener) and Snackbar (records the shown message).
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.BottomNavigation
{
    [Register("com/google/android/material/bottomnavigation/BottomNavigationView")]
    public class BottomNavigationView : FrameLayout
    {
        readonly MenuImpl _menu = new MenuImpl();
        IOnNavigationItemSelectedListener _listener;

        public BottomNavigationView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public BottomNavigationView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) => Init();

        void Init()
        {
            _menu.ItemSelected = item =>
            {
                var selected = _listener?.OnNavigationItemSelected(item) ?? true;
                if (selected) item.SetChecked(true);
                return selected;
            };
            _menu.Changed += (s, e) =>
            {
                foreach (var item in _menu.Items) item.SetCheckable(true);
                if (_menu.Size() > 0 && !System.Linq.Enumerable.Any(_menu.Items, i => i.IsChecked)) _menu.GetItem(0).SetChecked(true);
            };
        }

        public IMenu Menu => _menu;
        /// <summary>
        /// Both tint properties only store the value in this stub, whereas in Material setting them
        /// recolors the item icons and labels.
        /// </summary>
        public ColorStateList ItemIconTintList { get; set; }
        public ColorStateList ItemTextColor { get; set; }

        /// <summary>The checked item's id; setting it taps that item.</summary>
        public int SelectedItemId
        {
            get => System.Linq.Enumerable.FirstOrDefault(_menu.Items, i => i.IsChecked)?.ItemId ?? 0;
            set => _menu.PerformIdentifierAction(value);
        }

        public void SetOnNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => _listener = listener;

        [Register("com/google/android/material/bottomnavigation/BottomNavigationView$OnNavigationItemSelectedListener", DoNotGenerateAcw = true)]
        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    [Register("com/google/android/material/snackbar/Snackbar")]
    public sealed class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
        Snackbar(View view, string text, int duration) { View = view; Text = text; Duration = duration; }

        public View View { get; }
        public string Text { get; private set; }
        public int Duration { get; }
    }
}

namespace Google.Android.Material.Card
{
    [Register("com/google/android/material/card/MaterialCardView")]
    public class MaterialCardView : AndroidX.CardView.Widget.CardView
    {
        public MaterialCardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
