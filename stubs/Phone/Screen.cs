// Part of the phone stand-in: reads the screen (what a person would see): the top activity, the
// fragments shown in it and the dialogs and popups over it, with every shown view that has an id
// name (or a name as its tag), the texts without one, toolbars with their menus and the links in a
// text, what a camera reads from a QR code an image shows, and the web sign-in page the browser
// shows over them; lists print their items' texts. A view faded out (alpha 0) is not seen. Also finds
// a shown view by id name, or what a person taps by its shown text, in the window that takes input,
// for the input commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.BottomNavigation;

namespace PrivoDex.Phone
{
    static class Screen
    {
        static readonly Dictionary<int, string> AlertIds = new Dictionary<int, string>
        {
            [AlertDialog.Button1Id] = "button1", [AlertDialog.Button2Id] = "button2", [AlertDialog.Button3Id] = "button3",
            [AlertDialog.MessageId] = "message", [AlertDialog.AlertTitleId] = "alertTitle",
        };

        public static string Render(PhoneDriver phone)
        {
            var top = phone.Top;
            if (top == null) return "screen: (none; the app has closed)";
            var fragments = new Dictionary<View, Fragment>();
            if (top is FragmentActivity activity) Collect(activity.SupportFragmentManager, fragments);
            var chain = new List<string> { top.GetType().Name };
            var lines = new List<string>();
            Print(top.Window.DecorView, 1, lines, fragments, chain);
            foreach (var dialog in Dialog.Showing)
            {
                lines.Add($"  dialog {dialog.GetType().Name}{(dialog.Title != null ? $" \"{Clip(dialog.Title)}\"" : "")}");
                Print(dialog.Window.DecorView, 2, lines, fragments, chain);
            }
            foreach (var popup in PopupWindow.ShowingPopups)
            {
                lines.Add("  popup");
                Print(popup.ContentView, 2, lines, fragments, chain);
            }
            if (Xamarin.Essentials.WebAuthenticator.ShownPage is Uri page)
                lines.Add($"  browser sign-in page \"{Clip(page.ToString())}\"");
            return "screen: " + string.Join(" > ", chain) + Environment.NewLine + string.Join(Environment.NewLine, lines);
        }

        /// <summary>The first shown view with this id name, in the popups (newest first), then the window that takes input.</summary>
        public static View Find(PhoneDriver phone, string idName) => Roots(phone).FirstOrDefault(v => Name(v) == idName);

        /// <summary>What a person taps by its shown text (a toolbar's menu item by title or icon
        /// name, a link in a text, a view showing that text where a tap does something), in the
        /// popups (newest first), then the window that takes input; null when nothing shown has it.</summary>
        public static Func<string> FindPressable(PhoneDriver phone, string text)
        {
            foreach (var view in Roots(phone))
            {
                if (view is Toolbar toolbar && toolbar.Menu is MenuImpl menu && menu.Items.FirstOrDefault(i => i.IsVisible && (i.TitleFormatted == text || Icon(i) == text || Icon(i) == $"(icon {text})")) is IMenuItem item)
                    return () => menu.PerformItemAction(item) || item.IsEnabled ? null : text + " is disabled";
                if (view is TextView textView && Links(textView).FirstOrDefault(l => l.Text == text).Span is ClickableSpan link)
                    return () => { link.OnClick(textView); return null; };
                if (view is TextView shown && shown.Text == text && Taps(shown))
                    return () => phone.Tap(shown, text);
            }
            return null;
        }

        /// <summary>What takes input: the popups, then the newest dialog or, with none shown, the activity
        /// (as on a phone, a dialog keeps touches from the windows under it).</summary>
        static IEnumerable<View> Roots(PhoneDriver phone) =>
            PopupWindow.ShowingPopups.Reverse().Select(p => p.ContentView)
                .Append(Dialog.Showing.LastOrDefault()?.Window.DecorView ?? phone.Top?.Window.DecorView).Where(r => r != null).SelectMany(Shown);

        /// <summary>Whether a tap on the view does something: it or a parent handles it.</summary>
        static bool Taps(View view) => view is CompoundButton || view.HasOnClickListeners || view.Parent is View parent && Taps(parent);

        static string Icon(IMenuItem item) => "(icon " + ResourceIdRegistry.GetName(item.Icon?.ResourceId ?? 0) + ")";

        static IEnumerable<(string Text, ClickableSpan Span)> Links(TextView view) =>
            view.TextFormatted is ISpanned spanned
                ? spanned.GetSpans(0, spanned.Length(), null).OfType<ClickableSpan>().Select(s => (view.Text.Substring(spanned.GetSpanStart(s), spanned.GetSpanEnd(s) - spanned.GetSpanStart(s)), s))
                : Enumerable.Empty<(string, ClickableSpan)>();

        static string Name(View view)
        {
            // A view the app made in code without an id may carry a name as its tag (e.g. the network status bar).
            if (view.Id == -1) return view.Tag is Java.Lang.String tag ? tag.ToString() : null;
            if (view.Id == Android.Resource.Id.Content) return null;
            return AlertIds.TryGetValue(view.Id, out var name) ? name : ResourceIdRegistry.GetName(view.Id);
        }

        static void Collect(FragmentManager manager, Dictionary<View, Fragment> fragments)
        {
            foreach (var fragment in manager.Fragments)
            {
                if (fragment.View != null) fragments[fragment.View] = fragment;
                Collect(fragment.ChildFragmentManager, fragments);
            }
        }

        static void Print(View view, int depth, List<string> lines, Dictionary<View, Fragment> fragments, List<string> chain)
        {
            if (view == null) return;
            var shown = IsSeen(view);
            if (shown && fragments.TryGetValue(view, out var fragment))
            {
                chain.Add(fragment.GetType().Name);
                lines.Add(Indent(depth++) + "<" + fragment.GetType().Name + ">");
            }
            var name = Name(view);
            if (name != null)
                lines.Add(Indent(depth++) + Describe(view, name));
            else if (shown && view is TextView text && !string.IsNullOrEmpty(text.Text))
                lines.Add(Indent(depth) + Describe(view, null).TrimStart());
            if (!shown) return;
            if (view is TextView linked)
                lines.AddRange(Links(linked).Select(l => Indent(depth) + $"link \"{Clip(l.Text)}\""));
            switch (view)
            {
                case RecyclerView list:
                    for (int i = 0; i < list.ChildCount; i++)
                        lines.Add(Indent(depth) + $"[{i}] " + string.Join(" | ", Shown(list.GetChildAt(i)).OfType<TextView>()
                            .Where(t => !string.IsNullOrEmpty(t.Text) || t is CompoundButton).Select(t => (Clip(t.Text) + Checked(t)).TrimStart())));
                    break;
                case Toolbar toolbar:
                    lines.Add(Indent(depth) + "Toolbar" + (string.IsNullOrEmpty(toolbar.Title) ? "" : $" \"{Clip(toolbar.Title)}\""));
                    for (int i = 0; i < toolbar.Menu.Size(); i++)
                        if (toolbar.Menu.GetItem(i) is IMenuItem item && item.IsVisible)
                            lines.Add(Indent(depth + 1) + "menu " + (string.IsNullOrEmpty(item.TitleFormatted) ? Icon(item) : $"\"{Clip(item.TitleFormatted)}\"") + (item.IsEnabled ? "" : " [disabled]"));
                    break;
                case BottomNavigationView tabs:
                    for (int i = 0; i < tabs.Menu.Size(); i++)
                    {
                        var tab = tabs.Menu.GetItem(i);
                        var title = string.IsNullOrEmpty(tab.TitleFormatted) ? "(icon " + ResourceIdRegistry.GetName(tab.Icon?.ResourceId ?? 0) + ")" : tab.TitleFormatted;
                        lines.Add(Indent(depth) + $"[{i}] {title}{(tab.IsChecked ? " *" : "")}");
                    }
                    break;
                case ViewPager pager:
                    Print(pager.CurrentPageView, depth, lines, fragments, chain);
                    break;
                case ViewGroup group:
                    for (int i = 0; i < group.ChildCount; i++)
                        Print(group.GetChildAt(i), depth, lines, fragments, chain);
                    break;
            }
        }

        /// <summary>Shown and not faded out.</summary>
        static bool IsSeen(View view) => view.Visibility == ViewStates.Visible && view.Alpha > 0;

        /// <summary>The view and its seen descendants (a pager's current page only), depth first.</summary>
        static IEnumerable<View> Shown(View view)
        {
            if (view == null || !IsSeen(view)) yield break;
            yield return view;
            var children = view is ViewPager pager ? new[] { pager.CurrentPageView }
                : view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt) : Enumerable.Empty<View>();
            foreach (var child in children)
                foreach (var shown in Shown(child))
                    yield return shown;
        }

        static string Describe(View view, string name)
        {
            var text = view is TextView t && !string.IsNullOrEmpty(t.Text) ? $" \"{Clip(t.Text)}\""
                : view is ImageView image && image.Drawable is BitmapDrawable drawn && drawn.Bitmap != null && Codes.GetValue(drawn.Bitmap, Read) is string code ? $" (QR code \"{Clip(code)}\")" : "";
            var state = view.Visibility != ViewStates.Visible ? $" [{view.Visibility.ToString().ToLowerInvariant()}]" : view.Alpha <= 0 ? " [faded out]" : !view.Enabled ? " [disabled]" : "";
            return $"{name} {view.GetType().Name}{text}{Checked(view)}{state}";
        }

        /// <summary>What a camera reads from each image shown, once per image (null: no QR code).</summary>
        static readonly ConditionalWeakTable<Android.Graphics.Bitmap, string> Codes = new ConditionalWeakTable<Android.Graphics.Bitmap, string>();

        static string Read(Android.Graphics.Bitmap bitmap)
        {
            var light = new byte[bitmap.Width * bitmap.Height];
            for (var y = 0; y < bitmap.Height; y++)
                for (var x = 0; x < bitmap.Width; x++)
                {
                    var pixel = bitmap.GetPixel(x, y);
                    light[y * bitmap.Width + x] = (byte)(((pixel >> 16 & 0xFF) * 3 + (pixel >> 8 & 0xFF) * 6 + (pixel & 0xFF)) / 10);
                }
            var image = new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(new ZXing.RGBLuminanceSource(light, bitmap.Width, bitmap.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8)));
            return new ZXing.QrCode.QRCodeReader().decode(image)?.Text;
        }

        static string Checked(View view) => view is CompoundButton button ? (button.Checked ? " [on]" : " [off]") : "";

        static string Clip(string text)
        {
            text = text.Replace("\r", "").Replace("\n", "\\n");
            return text.Length > 80 ? text.Substring(0, 77) + "..." : text;
        }

        static string Indent(int depth) => new string(' ', depth * 2);
    }
}
