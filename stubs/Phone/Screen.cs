// Part of the phone stand-in: reads the screen (what a person would see): the top activity, the
// fragments shown in it and the dialogs over it, with every shown view that has an id name (or a
// name as its tag); lists
// print their items' texts. Also finds a shown view by id name for the input commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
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
            return "screen: " + string.Join(" > ", chain) + Environment.NewLine + string.Join(Environment.NewLine, lines);
        }

        /// <summary>The first shown view with this id name, in the dialogs (newest first), then the activity.</summary>
        public static View Find(PhoneDriver phone, string idName)
        {
            var roots = Dialog.Showing.Reverse().Select(d => d.Window.DecorView).Append(phone.Top?.Window.DecorView);
            return roots.Where(r => r != null).SelectMany(Shown).FirstOrDefault(v => Name(v) == idName);
        }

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
            var shown = view.Visibility == ViewStates.Visible;
            if (shown && fragments.TryGetValue(view, out var fragment))
            {
                chain.Add(fragment.GetType().Name);
                lines.Add(Indent(depth++) + "<" + fragment.GetType().Name + ">");
            }
            var name = Name(view);
            if (name != null)
                lines.Add(Indent(depth++) + Describe(view, name));
            if (!shown) return;
            switch (view)
            {
                case RecyclerView list:
                    for (int i = 0; i < list.ChildCount; i++)
                        lines.Add(Indent(depth) + $"[{i}] " + string.Join(" | ", Shown(list.GetChildAt(i)).OfType<TextView>()
                            .Where(t => !string.IsNullOrEmpty(t.Text)).Select(t => Clip(t.Text))));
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

        /// <summary>The view and its shown descendants (a pager's current page only), depth first.</summary>
        static IEnumerable<View> Shown(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            var children = view is ViewPager pager ? new[] { pager.CurrentPageView }
                : view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt) : Enumerable.Empty<View>();
            foreach (var child in children)
                foreach (var shown in Shown(child))
                    yield return shown;
        }

        static string Describe(View view, string name)
        {
            var text = view is TextView t && !string.IsNullOrEmpty(t.Text) ? $" \"{Clip(t.Text)}\"" : "";
            var state = view.Visibility != ViewStates.Visible ? $" [{view.Visibility.ToString().ToLowerInvariant()}]" : !view.Enabled ? " [disabled]" : "";
            return $"{name} {view.GetType().Name}{text}{state}";
        }

        static string Clip(string text)
        {
            text = text.Replace("\r", "").Replace("\n", "\\n");
            return text.Length > 80 ? text.Substring(0, 77) + "..." : text;
        }

        static string Indent(int depth) => new string(' ', depth * 2);
    }
}
