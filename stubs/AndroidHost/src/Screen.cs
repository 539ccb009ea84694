// Stand-in for the Android device's screen: renders what the app shows (the top modal page, the open side menu or the
// detail, the current page of navigation and tab pages, toolbar, views, list rows and the open dialogs) as text, one
// line per element, and keeps for each line what a touch on it does. Page.DisplayAlert/ActionSheet/Prompt (Forms sends
// them to the platform by MessagingCenter) become StandIn.Dialogs beside Acr.UserDialogs' ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn.Screen
{
    // One element on the screen and what touching it does.
    public sealed class Node
    {
        public string Line, Key;       // shown text (null inside a list row); text a tap or switch matches
        public string[] Fields;         // names a `type` matches
        public int Row;                 // list row number (0: none)
        public bool Dialog;
        public Action Tap, Toggle;
        public Action<string> Type;
        public List<(string Text, Action Invoke)> Swipes;
    }

    public sealed class Display
    {
        public readonly List<Node> Nodes = new List<Node>();
        Node _row;                      // the list row being rendered
        List<string> _rowTexts;
        string _lastLabel;
        int _rows;
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        public override string ToString() => string.Join(Environment.NewLine, Nodes.Where(n => n.Line != null).Select(n => n.Line));

        // The page the user sees: the top modal, else the main page; inside it the open menu or the detail, the
        // current page of a navigation or tab page. Also gives the pages on the way (for the toolbar and menu).
        public static List<Page> Chain()
        {
            Appear();
            var chain = new List<Page>();
            var page = Application.Current?.MainPage;
            if (page?.Navigation.ModalStack.Count > 0) page = page.Navigation.ModalStack.Last();
            while (page != null)
            {
                chain.Add(page);
                // As the platform does when it renders a page; Forms holds back a page's alerts until then.
                page.IsPlatformEnabled = true;
                page = page is FlyoutPage f ? (f.IsPresented ? f.Flyout : f.Detail) : page is NavigationPage n ? n.CurrentPage
                    : page is TabbedPage t ? t.CurrentPage : null;
            }
            return chain;
        }

        // As the platform's renderers do: a page that comes on the screen gets Appearing, one that leaves it Disappearing
        // (a side menu and its detail are both on the screen, open or not; under a modal page nothing is).
        static List<Page> _shown = new List<Page>();
        static void Appear()
        {
            var shown = new List<Page>();
            void On(Page p)
            {
                if (p == null || shown.Contains(p)) return;
                shown.Add(p);
                if (p is FlyoutPage f) { On(f.Flyout); On(f.Detail); }
                else On(p is NavigationPage n ? n.CurrentPage : p is TabbedPage t ? t.CurrentPage : null);
            }
            var main = Application.Current?.MainPage;
            On(main?.Navigation.ModalStack.LastOrDefault() ?? main);
            foreach (var p in _shown.Except(shown).Reverse()) p.SendDisappearing();
            _shown = shown;
            foreach (var p in shown) p.SendAppearing();
        }

        public static bool Busy
        {
            get
            {
                lock (ScreenDialogs.Open) if (ScreenDialogs.Open.Any(d => d.Buttons.Count == 0)) return true;
                return Chain().LastOrDefault()?.IsBusy == true;
            }
        }

        public static Display Build()
        {
            var s = new Display();
            var chain = Chain();
            if (chain.Count == 0) { s.Add("(no page)"); return s; }
            var page = chain.Last();
            var title = chain.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t)) ?? page.GetType().Name;
            var marks = (chain.OfType<FlyoutPage>().Any(f => f.IsPresented) ? " (menu)" : "") + (chain[0].Navigation.ModalStack.Count > 0 ? " (modal)" : "")
                + (chain.OfType<NavigationPage>().Any(n => n.StackDepth > 1) ? " (back)" : "") + (page.IsBusy ? " (busy)" : "");
            s.Add($"=== {title} ==={marks}");
            foreach (var t in chain.OfType<MultiPage<Page>>())
            {
                var tabs = t.Children.Select(c => (c, name: string.IsNullOrEmpty(c.Title) ? c.GetType().Name : c.Title)).ToList();
                s.Add("tabs: " + string.Join(" | ", tabs.Select(x => x.c == t.CurrentPage ? $"*{x.name}*" : x.name)));
                foreach (var (c, name) in tabs) s.Nodes.Add(new Node { Key = name, Tap = () => t.CurrentPage = c });
            }
            var items = chain.SelectMany(p => p.ToolbarItems).ToList();
            string Name(ToolbarItem i) => string.IsNullOrEmpty(i.Text) ? (i.IconImageSource as FileImageSource)?.File : i.Text; // an icon item by its icon
            if (items.Count > 0) s.Add("toolbar: " + string.Join(" ", items.Select(i => $"[{Name(i)}]")));
            foreach (var i in items) s.Nodes.Add(new Node { Key = Name(i), Tap = () => ((IMenuItemController)i).Activate() });
            s.Walk(page);
            List<Dialog> dialogs;
            lock (ScreenDialogs.Open) dialogs = ScreenDialogs.Open.ToList();
            foreach (var d in dialogs)
            {
                s.Add(d.Buttons.Count == 0 ? $"!! loading: {d.Title}" : "!! " + string.Join(" | ", new[] { d.Title, d.Message }.Where(x => !string.IsNullOrEmpty(x))));
                if (d.HasInput) s.Add($"!!   input \"{d.Placeholder}\" = \"{d.Text}\"");
                if (d.Buttons.Count > 0) s.Add("!!   " + string.Join(" ", d.Buttons.Select(b => $"[{b}]")));
                foreach (var b in d.Buttons) s.Nodes.Add(new Node { Key = b, Dialog = true, Tap = () => d.Answer(b) });
            }
            return s;
        }

        Node Add(string line, string key = null, Action tap = null, string rowText = null)
        {
            var n = new Node { Line = line, Key = key, Tap = tap };
            if (_row != null) { n.Line = null; if (!string.IsNullOrEmpty(rowText ?? key)) _rowTexts.Add(rowText ?? key); }
            Nodes.Add(n);
            return n;
        }

        static string Q(string s) => "\"" + s + "\"";

        // A touch on a view: its own tap gesture, else one of a parent up to the list row; through an input-transparent
        // view it reaches the button beneath it in the same grid.
        static Action Gesture(Element e)
        {
            for (; e != null && !(e is Page) && !(e is Cell) && !(e is ItemsView); e = e.Parent)
            {
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer g) return () => g.SendTapped(v);
                if (e is View t && t.InputTransparent && t.Parent is Grid grid && grid.Children.TakeWhile(c => c != t).OfType<Button>().LastOrDefault() is Button b) return b.SendClicked;
            }
            return null;
        }

        // The label beside a view: the nearest Label among its siblings (before it first), else the last label shown.
        string Near(View v)
        {
            if (v.Parent is Layout<View> l)
            {
                var i = l.Children.IndexOf(v);
                var near = l.Children.Take(i).Reverse().Concat(l.Children.Skip(i + 1)).OfType<Label>().FirstOrDefault(x => x.IsVisible);
                if (near != null) return LabelText(near);
            }
            return _lastLabel;
        }

        static string LabelText(Label l) => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        void Field(View v, string kind, string placeholder, string text, bool password, Action<string> type)
        {
            var shown = password && text != null ? new string('*', text.Length) : text;
            var near = Near(v);
            var n = Add($"{kind} {Q(string.IsNullOrEmpty(placeholder) ? near : placeholder)} = {Q(shown)}", null, null, shown ?? "");
            n.Fields = new[] { placeholder, near, text };
            n.Type = type;
        }

        void Toggle(View v, string kind, bool on, Action toggle)
        {
            var near = Near(v);
            var n = Add($"{kind} {Q(near)} {(on ? "on" : "off")}", null, null, on ? "on" : "off");
            n.Key = near;
            n.Toggle = toggle;
        }

        void Walk(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible) return;
            switch (e)
            {
                case Label l:
                    var text = LabelText(l);
                    if (string.IsNullOrEmpty(text)) return;
                    Add(text, text, Gesture(l));
                    _lastLabel = text;
                    return;
                case Button b:
                    var label = string.IsNullOrEmpty(b.Text) ? (b.ImageSource as FileImageSource)?.File : b.Text;
                    Add($"[{label}]" + (b.IsEnabled ? "" : " (disabled)"), label, b.IsEnabled ? b.SendClicked : null, $"[{label}]");
                    return;
                case ImageButton ib:
                    var name = (ib.Source as FileImageSource)?.File;
                    Add($"[img {name}]", name, ib.SendClicked);
                    return;
                case Image im:
                    // An image is listed only when a tap reaches it and its source is a file or a
                    // stream; any other image is left off the screen, though Android would draw
                    // it.
                    if (Gesture(im) is Action tap && ((im.Source as FileImageSource)?.File ?? (im.Source is StreamImageSource ? "photo" : null)) is string file) Add($"[img {file}]", file, tap);
                    return;
                case Entry en:
                    // Typing sets the whole text and then sends Completed at once, as if the
                    // keyboard's action key were pressed. On Android, typing alone does not send
                    // Completed. The editor and the search bar below work the same way.
                    Field(en, "entry", en.Placeholder, en.Text, en.IsPassword, t => { en.Text = t; ((IEntryController)en).SendCompleted(); });
                    return;
                case Editor ed:
                    Field(ed, "editor", ed.Placeholder, ed.Text, false, t => { ed.Text = t; ((IEditorController)ed).SendCompleted(); });
                    return;
                case SearchBar sb:
                    Field(sb, "search", sb.Placeholder, sb.Text, false, t => { sb.Text = t; ((ISearchBarController)sb).OnSearchButtonPressed(); });
                    return;
                case Switch sw:
                    Toggle(sw, "switch", sw.IsToggled, () => sw.IsToggled = !sw.IsToggled);
                    return;
                case CheckBox cb:
                    Toggle(cb, "checkbox", cb.IsChecked, () => cb.IsChecked = !cb.IsChecked);
                    return;
                case Picker p:
                    var title = p.Title ?? Near(p);
                    Add($"picker {Q(title)} = {Q(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")}", title, () => Choose(p), p.SelectedItem?.ToString());
                    return;
                case WebView wv:
                    // Shows only the URL of a URL source, and nothing for other sources. It loads
                    // no page, unlike Android's WebView, which fetches and renders it.
                    Add($"web {(wv.Source as UrlWebViewSource)?.Url}");
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Add("(busy)");
                    return;
                case ListView lv:
                    ListRows(lv);
                    return;
                case TableView tv:
                    foreach (var section in tv.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title)) Add($"-- {section.Title} --");
                        foreach (var cell in section) Row(cell, () => ((ITableViewController)tv).Model.RowSelected(cell), false);
                    }
                    return;
                case ItemsView iv:
                    CollectionRows(iv);
                    return;
            }
            if (e is SwipeView sv && _row != null)
                _row.Swipes.AddRange(sv.LeftItems.Concat(sv.RightItems).Concat(sv.TopItems).Concat(sv.BottomItems).OfType<SwipeItem>()
                    .Select(i => (i.Text, (Action)(() => ((ISwipeItem)i).OnInvoked()))));
            var children = ((IElementController)e).LogicalChildren.AsEnumerable();
            if (e is Grid) children = children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c));
            // A popup over the whole of an absolute layout (a later child at 0,0,1,1) takes the touches of what it covers.
            var cover = e is AbsoluteLayout al ? al.Children.LastOrDefault(c => c.IsVisible && AbsoluteLayout.GetLayoutFlags(c) == AbsoluteLayoutFlags.All
                && AbsoluteLayout.GetLayoutBounds(c) == new Rectangle(0, 0, 1, 1)) : null;
            foreach (var c in children.ToList())
            {
                var from = Nodes.Count;
                Walk(c);
                if (cover != null && c != cover && ((AbsoluteLayout)e).Children.IndexOf((View)c) < ((AbsoluteLayout)e).Children.IndexOf(cover))
                    foreach (var n in Nodes.Skip(from)) { n.Tap = n.Toggle = null; n.Type = null; n.Swipes?.Clear(); }
            }
        }

        // A picker opens its list as a dialog; the tapped item becomes the selection.
        static async void Choose(Picker p)
        {
            var d = ScreenDialogs.Show(new Dialog { Title = p.Title, Buttons = p.Items.Concat(new[] { "Cancel" }).ToList() });
            var (button, _) = await d.Done.Task;
            var i = p.Items.IndexOf(button);
            if (i >= 0 && button != "Cancel") p.SelectedIndex = i;
        }

        // One list row: numbered, its texts on one line, its buttons and gestures reachable by their text.
        void Row(object content, Action tap, bool numbered)
        {
            var n = Add("", null, tap);
            if (_row != null) return;
            n.Row = numbered ? ++_rows : 0;
            n.Swipes = new List<(string, Action)>();
            _row = n;
            _rowTexts = new List<string>();
            if (content is Cell cell)
                foreach (var m in cell.ContextActions) n.Swipes.Add((m.Text, () => ((IMenuItemController)m).Activate()));
            switch (content)
            {
                case TextCell tc: _rowTexts.Add(tc.Text); _rowTexts.Add(tc.Detail); break;
                case SwitchCell sc: _rowTexts.Add($"{sc.Text}: {(sc.On ? "on" : "off")}"); Nodes.Add(new Node { Key = sc.Text, Toggle = () => sc.On = !sc.On }); break;
                case EntryCell ec:
                    _rowTexts.Add($"{ec.Label}: {ec.Text}");
                    Nodes.Add(new Node { Fields = new[] { ec.Label, ec.Placeholder, ec.Text }, Type = t => { ec.Text = t; ((IEntryCellController)ec).SendCompleted(); } });
                    break;
                case ViewCell vc: if (vc.View != null) Walk(vc.View); break;
                case Element el: Walk(el); break;
                default: _rowTexts.Add(content?.ToString()); break;
            }
            var texts = _rowTexts.Where(t => !string.IsNullOrEmpty(t)).ToList();
            n.Line = (numbered ? $"  #{n.Row} " : "  ") + string.Join(" | ", texts);
            n.Key = string.Join(" ", texts);
            _row = null;
        }

        void ListRows(ListView lv)
        {
            var controller = (IListViewController)lv;
            if (controller.HeaderElement is Element header) Walk(header);
            var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            if (lv.IsGroupingEnabled)
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent is TextCell head) Add($"-- {head.Text} --");
                    else if (group.HeaderContent != null) Row(group.HeaderContent, null, false);
                    for (int i = 0; i < group.Count; i++)
                    {
                        var (gi, ii, cell) = (g, i, group[i]);
                        Row(cell, () => lv.NotifyRowTapped(gi, ii, cell), true);
                    }
                }
            else
                for (int i = 0; i < items.Count; i++)
                {
                    var (ii, cell) = (i, items[i]);
                    Row(cell, () => lv.NotifyRowTapped(ii, cell), true);
                }
            if (controller.FooterElement is Element footer) Walk(footer);
        }

        // CollectionView and the like: each item's view is made once from its template and kept with the item.
        void CollectionRows(ItemsView iv)
        {
            var cache = ItemViews.GetOrCreateValue(iv);
            var grouped = iv is GroupableItemsView gv && gv.IsGrouped;
            var any = false;
            foreach (var item in iv.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                any = true;
                if (grouped)
                {
                    if (Make(iv, cache, ((GroupableItemsView)iv).GroupHeaderTemplate, ("head", item)) is View head) Walk(head);
                    foreach (var child in (item as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>()) CollectionRow(iv, cache, child);
                }
                else CollectionRow(iv, cache, item);
            }
            if (!any && iv.EmptyView is string empty) Add(empty);
            else if (!any && iv.EmptyView is View emptyView) Walk(emptyView);
        }

        void CollectionRow(ItemsView iv, Dictionary<object, View> cache, object item)
        {
            if (item == null) return;
            var view = Make(iv, cache, iv.ItemTemplate, item);
            Action tap = iv is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None
                ? () => { if (sv.SelectionMode == SelectionMode.Single) sv.SelectedItem = item; else sv.SelectedItems.Add(item); }
                : view == null ? null : FirstGesture(view);
            Row(view ?? item, tap, true);
        }

        static Action FirstGesture(View v) => v.GestureRecognizers.OfType<TapGestureRecognizer>().Select(g => (Action)(() => g.SendTapped(v))).FirstOrDefault()
            ?? ((IElementController)v).LogicalChildren.OfType<View>().Select(FirstGesture).FirstOrDefault(a => a != null);

        static View Make(ItemsView iv, Dictionary<object, View> cache, DataTemplate template, object key)
        {
            if (template == null) return null;
            if (cache.TryGetValue(key, out var view)) return view;
            var item = key is ValueTuple<string, object> h ? h.Item2 : key;
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, iv);
            var content = template.CreateContent();
            view = content as View ?? (content as ViewCell)?.View;
            if (view == null) return null;
            view.BindingContext = item;
            view.Parent = iv;
            return cache[key] = view;
        }

        // Page.DisplayAlert, DisplayActionSheet and DisplayPromptAsync: shown as dialogs; the answer completes the call.
        public static void SubscribePageDialogs()
        {
            var me = new object();
            Subscriptions.Add(me);
            MessagingCenter.Subscribe<Page, AlertArguments>(me, Page.AlertSignalName, async (p, a) =>
            {
                var r = await ScreenDialogs.Show(new Dialog { Title = a.Title, Message = a.Message, Buttons = new[] { a.Accept, a.Cancel }.Where(b => b != null).ToList() }).Done.Task;
                a.SetResult(a.Accept != null && r.Button == a.Accept);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(me, Page.ActionSheetSignalName, async (p, a) =>
            {
                var buttons = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null).ToList();
                a.SetResult((await ScreenDialogs.Show(new Dialog { Title = a.Title, Buttons = buttons }).Done.Task).Button);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(me, Page.PromptSignalName, async (p, a) =>
            {
                var d = new Dialog { Title = a.Title, Message = a.Message, HasInput = true, Placeholder = a.Placeholder, Text = a.InitialValue, Buttons = { a.Accept, a.Cancel } };
                var r = await ScreenDialogs.Show(d).Done.Task;
                a.SetResult(r.Button == a.Accept ? r.Text : null);
            });
        }

        static readonly List<object> Subscriptions = new List<object>();
    }
}
