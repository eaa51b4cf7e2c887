// Stand-in for the phone's screen (part of the Android stand-in): what is on top (a popup of Rg.Plugins.Popup or
// Xamarin.CommunityToolkit, else the page that Shell, NavigationPage or the modal stack shows) and its visible
// elements, listed as text; the pages' appearing and disappearing; and the user's touches and typing on them. It
// makes the views of list items from their templates, as a renderer would, hands elements to the renderers the app
// exports, and has web views go to their addresses (a page of this machine's stand-ins is fetched for its links, which
// the user can follow; no page is run here); a scroll the app asks for is done at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ToolkitPopup = Xamarin.CommunityToolkit.UI.Views.Popup;

namespace AndroidHost
{
    public sealed class Screen
    {
        readonly Phone phone;
        readonly List<Page> shown = new List<Page>();
        readonly List<Element> popups = new List<Element>();
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        readonly ConditionalWeakTable<WebView, object> webViews = new ConditionalWeakTable<WebView, object>();
        readonly ConditionalWeakTable<ScrollView, object> scrollViews = new ConditionalWeakTable<ScrollView, object>();
        /// <summary>The page each web view is at: its address and its links (text, address).</summary>
        static readonly ConditionalWeakTable<WebView, Tuple<string, List<(string Text, string Href)>>> pages = new ConditionalWeakTable<WebView, Tuple<string, List<(string Text, string Href)>>>();
        static readonly HttpClient pageClient = new HttpClient();
        /// <summary>The shell sections shown so far, whose pushes and pops the screen completes as the renderer does.</summary>
        static readonly ConditionalWeakTable<ShellSection, object> sections = new ConditionalWeakTable<ShellSection, object>();
        string lastTop;
        VisualElement focused;

        internal Screen(Phone phone)
        {
            this.phone = phone;
        }

        /// <summary>The element on top: the last popup opened, else the page shown.</summary>
        public Element Top => popups.LastOrDefault() ?? Pages().LastOrDefault();

        /// <summary>True while a toolkit popup waits to be dismissed.</summary>
        internal bool HasPopup => NavigationExtensions.OpenPopups.Count > 0;

        /// <summary>The pages on screen, from the main page to the one in front (a modal page hides the rest).</summary>
        static List<Page> Pages()
        {
            var pages = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return pages;
            }
            // A shell shows its modal pages itself (its current page) and stays on screen under them.
            for (var page = main is Shell ? main : main.Navigation.ModalStack.LastOrDefault() ?? main; page != null; page = Inner(page))
            {
                pages.Add(page);
            }
            return pages;
        }

        static Page Inner(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    var section = shell.CurrentItem?.CurrentItem;
                    if (section != null && sections.TryAdd(section, null))
                    {
                        ((IShellSectionController)section).NavigationRequested += Navigating;
                    }
                    // The shell's renderer makes the page of the content shown, once.
                    (section?.CurrentItem as IShellContentController)?.GetOrCreateContent();
                    return shell.CurrentPage;
                case NavigationPage navigation:
                    return navigation.CurrentPage;
                case FlyoutPage flyout:
                    return flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                case MultiPage<Page> tabs:
                    return tabs.CurrentPage;
                default:
                    return null;
            }
        }

        /// <summary>As on the phone, an animated push or pop of the section shown completes when the main thread has
        /// shown the page (a posted message), not at once.</summary>
        static void Navigating(object sender, NavigationRequestedEventArgs e)
        {
            if (e.Animated && Shell.Current?.CurrentItem?.CurrentItem == sender)
            {
                var shown = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(() => shown.SetResult(true));
                e.Task = shown.Task;
            }
        }

        /// <summary>After each turn of the main thread: pages that came on screen appear, those that left
        /// disappear, popups are stacked in the order they opened, and a new top is told.</summary>
        internal void Update()
        {
            var open = PopupNavigation.Instance.PopupStack.Cast<Element>().Concat(NavigationExtensions.OpenPopups).ToList();
            popups.RemoveAll(popup => !open.Contains(popup));
            popups.AddRange(open.Where(popup => !popups.Contains(popup)));

            var pages = Pages();
            foreach (var page in shown.Where(page => !pages.Contains(page)).Reverse().ToList())
            {
                shown.Remove(page);
                page.SendDisappearing();
            }
            foreach (var page in pages.Concat(popups.OfType<Page>()))
            {
                // As a renderer does: a page on screen can show its alerts.
                page.IsPlatformEnabled = true;
            }
            foreach (var page in pages)
            {
                if (!shown.Contains(page))
                {
                    shown.Add(page);
                }
                page.SendAppearing();
            }

            var top = Top == null ? null : Describe(Top);
            if (top != lastTop)
            {
                lastTop = top;
                if (top != null)
                {
                    Snapshot();
                    phone.Print("[screen] " + top);
                }
            }
        }

        internal static string Describe(Element element)
        {
            var title = (element as Page)?.Title;
            var kind = element is PopupPage || element is ToolkitPopup ? "popup " : "";
            return kind + element.GetType().Name + (string.IsNullOrEmpty(title) ? "" : $" \"{title}\"");
        }

        /// <summary>Prints what is on the screen: the dialogs waiting, then the top and its visible elements.</summary>
        public void Show()
        {
            foreach (var item in ((IEnumerable<Waiting>)phone.Waiting).Reverse())
            {
                phone.Print(item.Describe());
                if (item is Browser)
                {
                    // The browser covers the app.
                    return;
                }
            }
            var top = Top;
            if (top == null)
            {
                phone.Print("(nothing on the screen)");
                return;
            }
            phone.Print(Describe(top));
            foreach (var entry in Snapshot())
            {
                if (entry.Line != null)
                {
                    phone.Print(new string(' ', 2 * entry.Depth + 2) + entry.Line);
                }
            }
        }

        public void Tap(List<string> target)
        {
            var entries = Snapshot();
            var entry = Find(entries, target, e => IsTappable(e.Element) || e.ItemStart);
            if (entry != null && !IsTappable(entry.Element) && !entry.ItemStart)
            {
                // A text in a view that takes taps (a drop-down box's "Select") goes before a field with that placeholder.
                entry = Find(entries, target, e => TakesTaps(e.Element.Parent));
            }
            if (entry == null)
            {
                throw new ArgumentException($"nothing to tap called '{string.Join(" ", target)}' (see 'show')");
            }
            var element = entry.Element;
            if (!(element is InputView || element is SearchBar))
            {
                Unfocus(null);
            }
            switch (element)
            {
                case Button button when button.IsEnabled:
                    ((IButtonController)button).SendClicked();
                    return;
                case ImageButton imageButton when imageButton.IsEnabled:
                    imageButton.SendClicked();
                    return;
                case CheckBox checkBox when checkBox.IsEnabled:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    return;
                case Switch toggle when toggle.IsEnabled:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case RadioButton radio when radio.IsEnabled:
                    radio.IsChecked = true;
                    return;
                case MenuItem menuItem:
                    ((IMenuItemController)menuItem).Activate();
                    return;
                case BaseShellItem shellItem:
                    ((IShellController)Shell.Current).OnFlyoutItemSelected(shellItem);
                    return;
                case InputView _:
                    Focus((VisualElement)element);
                    return;
            }
            if (entry.Href != null)
            {
                GoTo((WebView)element, entry.Href);
                return;
            }
            if (element is VisualElement visual && !visual.IsEnabled)
            {
                phone.Print($"[screen] {entry.Line} is disabled");
                return;
            }
            if (entry.Span != null && entry.Span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer spanTap)
            {
                spanTap.SendTapped((View)element);
                return;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    if (view.IsEnabled)
                    {
                        tap.SendTapped(view);
                    }
                    return;
                }
                if (e == entry.ItemRoot)
                {
                    break;
                }
            }
            if (entry.ItemNumber > 0)
            {
                TapItem(entry);
                return;
            }
            phone.Print($"[screen] nothing happens when {entry.Line} is tapped");
        }

        static void TapItem(Spot entry)
        {
            switch (entry.List)
            {
                case ListView listView:
                    ((IListViewController)listView).NotifyRowTapped(entry.ItemIndex, entry.Cell);
                    break;
                case SelectableItemsView selectable when selectable.SelectionMode != SelectionMode.None:
                    if (selectable.SelectionMode == SelectionMode.Multiple)
                    {
                        if (!selectable.SelectedItems.Remove(entry.Item))
                        {
                            selectable.SelectedItems.Add(entry.Item);
                        }
                    }
                    else
                    {
                        selectable.SelectedItem = entry.Item;
                    }
                    break;
            }
        }

        /// <summary>Swipes the page down: its RefreshView refreshes (runs its command), as a list pulled down does.</summary>
        public void Pull()
        {
            RefreshView Find(Element element) => element as RefreshView ?? ((IElementController)element).LogicalChildren.Select(Find).FirstOrDefault(r => r != null);
            var refresh = Top == null ? null : Find(Top);
            if (refresh == null || !refresh.IsEnabled)
            {
                throw new ArgumentException("nothing on the screen refreshes when pulled down");
            }
            refresh.IsRefreshing = true;
        }

        /// <summary>The page in a web view calls the app through its JavaScript bridge with the data, as the page's
        /// own buttons do (a web view of the app that takes calls has InvokeAction(string)). On a page of the diagram
        /// widget (its script from the backend), the button first puts the part into the cart of the user of the page's
        /// customData, as the widget's script does.</summary>
        public void Callback(List<string> target, string data)
        {
            var entry = Find(Snapshot(), target, e => e.Element is WebView);
            var bridge = entry?.Element.GetType().GetMethod("InvokeAction", new[] { typeof(string) });
            if (bridge == null)
            {
                throw new ArgumentException($"no web view that takes calls called '{string.Join(" ", target)}' (see 'show')");
            }
            var html = (((WebView)entry.Element).Source as HtmlWebViewSource)?.Html ?? "";
            var widget = Regex.Match(html, @"https?://[^""']*/pikclix\.min\.js");
            if (widget.Success)
            {
                string Custom(string key) => Regex.Match(html, $"\"{key}\":\"([^\"]*)\"").Groups[1].Value;
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["UserID"] = Custom("UserID"), ["BusUnit"] = Custom("BusUnit"), ["part"] = data });
                pageClient.PostAsync(new Uri(new Uri(widget.Value), "cart"), form).Wait();
            }
            bridge.Invoke(entry.Element, new object[] { data });
        }

        /// <summary>Types the text into an entry, editor or search bar (which takes the focus); a text that ends
        /// in "\n" then presses the keyboard's enter key.</summary>
        public void Type(List<string> target, string text)
        {
            var entries = Snapshot();
            var entry = Find(entries, target, e => e.Element is InputView || e.Element is SearchBar);
            if (entry != null && !(entry.Element is InputView || entry.Element is SearchBar))
            {
                // A field with no name or placeholder is found by the label above it.
                entry = entries.Skip(entries.IndexOf(entry) + 1).FirstOrDefault(e => e.Element is InputView || e.Element is SearchBar);
            }
            if (!(entry?.Element is InputView || entry?.Element is SearchBar))
            {
                throw new ArgumentException($"no field to type in called '{string.Join(" ", target)}' (see 'show')");
            }
            var element = (VisualElement)entry.Element;
            if (!element.IsEnabled || (element as InputView)?.IsReadOnly == true)
            {
                phone.Print($"[screen] {entry.Line} does not take typing");
                return;
            }
            var enter = text.EndsWith("\\n");
            if (enter)
            {
                text = text.Substring(0, text.Length - 2);
            }
            Focus(element);
            switch (element)
            {
                case Xamarin.Forms.Entry field:
                    field.Text = field.MaxLength >= 0 && text.Length > field.MaxLength ? text.Substring(0, field.MaxLength) : text;
                    if (enter)
                    {
                        ((IEntryController)field).SendCompleted();
                    }
                    break;
                case Editor editor:
                    editor.Text = enter ? text + "\n" : text;
                    break;
                case SearchBar searchBar:
                    searchBar.Text = text;
                    if (enter)
                    {
                        ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    }
                    break;
            }
        }

        /// <summary>Sets a picker (by an item's text), a date or time picker, a switch, a check box, a radio button or
        /// a stepper.</summary>
        public void Pick(List<string> target, string value)
        {
            Func<Spot, bool> pickable = e => e.Element is Picker || e.Element is DatePicker || e.Element is TimePicker || e.Element is Switch || e.Element is CheckBox || e.Element is RadioButton || e.Element is Stepper;
            var entries = Snapshot();
            var entry = Find(entries, target, pickable);
            if (entry != null && !pickable(entry))
            {
                // A check box with no name is found by its caption after it, another field by the label above it.
                var index = entries.IndexOf(entry);
                var before = entries.Take(index).LastOrDefault(e => e.Line != null);
                entry = before?.Element is CheckBox ? before : entries.Skip(index + 1).FirstOrDefault(pickable);
            }
            if (!(entry?.Element is VisualElement element) || !element.IsEnabled)
            {
                throw new ArgumentException($"nothing to pick called '{string.Join(" ", target)}' (see 'show')");
            }
            Unfocus(null);
            switch (element)
            {
                case Picker picker:
                    var options = Options(picker);
                    var index = options.FindIndex(option => string.Equals(option, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        throw new ArgumentException($"'{value}' is not one of {string.Join(" | ", options)}");
                    }
                    picker.SelectedIndex = index;
                    break;
                case DatePicker datePicker:
                    datePicker.Date = DateTime.Parse(value, CultureInfo.CurrentCulture).Date;
                    break;
                case TimePicker timePicker:
                    timePicker.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case Switch toggle:
                    toggle.IsToggled = On(value);
                    break;
                case CheckBox checkBox:
                    checkBox.IsChecked = On(value);
                    break;
                case RadioButton radio:
                    radio.IsChecked = On(value);
                    break;
                case Stepper stepper:
                    stepper.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new ArgumentException($"{entry.Line} is not picked");
            }
        }

        static bool On(string value) => new[] { "on", "true", "yes", "checked", "1" }.Contains(value.Trim().ToLowerInvariant());

        /// <summary>The back key on a popup: a toolkit popup is dismissed as by a tap outside it, a Rg popup closes
        /// unless it takes the key itself. False when no popup is open.</summary>
        internal bool Back()
        {
            switch (popups.LastOrDefault())
            {
                case ToolkitPopup popup:
                    popup.LightDismiss();
                    return true;
                case PopupPage page:
                    if (!page.SendBackButtonPressed())
                    {
                        PopupNavigation.Instance.RemovePageAsync(page);
                    }
                    return true;
                default:
                    return false;
            }
        }

        void Focus(VisualElement element)
        {
            if (focused == element)
            {
                return;
            }
            Unfocus(element);
            focused = element;
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        void Unfocus(VisualElement next)
        {
            if (focused != null && focused != next)
            {
                var element = focused;
                focused = null;
                ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }
        }

        /// <summary>The name of the templated view whose control template the element is the root of.</summary>
        static string TemplateName(Element element) => element.Parent is TemplatedView templated && templated.ControlTemplate != null ? templated.StyleId : null;

        /// <summary>The view or a view around it takes taps.</summary>
        static bool TakesTaps(Element element) => element is View view && (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || TakesTaps(view.Parent));

        static bool IsTappable(Element element) => element is Button || element is ImageButton || element is CheckBox || element is Switch || element is RadioButton || element is MenuItem || element is BaseShellItem
            || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>The entry that the words name: "#n" alone is list item n; "#n name" looks inside item n only.
        /// A name matches an x:Name (StyleId) or AutomationId (a templated view's, its root's) first, then a text, title or
        /// placeholder (inside an item, then a kind); among several, the first that suits the action wins.</summary>
        static Spot Find(List<Spot> entries, List<string> words, Func<Spot, bool> suits)
        {
            if (words.Count == 0)
            {
                return null;
            }
            IEnumerable<Spot> scope = entries;
            var name = string.Join(" ", words);
            if (words[0].StartsWith("#") && int.TryParse(words[0].Substring(1), out var number))
            {
                scope = entries.Where(e => e.ItemNumber == number);
                if (words.Count == 1)
                {
                    return scope.FirstOrDefault(e => e.ItemStart);
                }
                name = string.Join(" ", words.Skip(1));
            }
            bool Same(string text) => text != null && string.Equals(text.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase);
            var named = scope.Where(e => Same(e.Element.StyleId) || Same(e.Element.AutomationId) || Same(TemplateName(e.Element))).ToList();
            var matches = named.Count > 0 ? named : scope.Where(e => e.Texts.Any(Same)).ToList();
            if (matches.Count == 0 && scope != entries)
            {
                // Inside an item, a view with no name or text is named by its kind: "tap #2 CheckBox".
                matches = scope.Where(e => Same(e.Element.GetType().Name)).ToList();
            }
            return matches.FirstOrDefault(suits) ?? matches.FirstOrDefault();
        }

        /// <summary>The visible elements of the top, in order, each with its line of text.</summary>
        List<Spot> Snapshot()
        {
            var entries = new List<Spot>();
            var top = Top;
            if (top == null)
            {
                return entries;
            }
            var items = 0;
            if (top is Page page)
            {
                if (Shell.Current is Shell shell && top == shell.CurrentPage)
                {
                    var grouping = ((IShellController)shell).GenerateFlyoutGrouping();
                    if (FlyoutBehaviorOf(page) == FlyoutBehavior.Flyout)
                    {
                        var flyoutItems = grouping.SelectMany(group => group).OfType<BaseShellItem>().Where(item => !string.IsNullOrEmpty(item.Title)).ToList();
                        entries.Add(new Spot(shell, 0, "Flyout: " + string.Join(" | ", flyoutItems.Select(item => item.Title)), null));
                        entries.AddRange(flyoutItems.Select(item => new Spot(item, 0, null, item.Title)));
                        // The flyout's footer shows with its items.
                        if (((IShellController)shell).FlyoutFooter is View footer)
                        {
                            Walk(footer, entries, 1, ref items, null);
                        }
                    }
                    // The bottom tabs: the sections of the shell's current item, while the page (not a modal one) shows
                    // the tab bar.
                    var tabs = ((IShellItemController)shell.CurrentItem).GetItems().Where(section => !string.IsNullOrEmpty(section.Title)).ToList();
                    if (tabs.Count > 1 && Shell.GetTabBarIsVisible(page) && !shell.Navigation.ModalStack.Contains(page))
                    {
                        entries.Add(new Spot(shell.CurrentItem, 0, "Tabs: " + string.Join(" | ", tabs.Select(tab => tab.Title)), null));
                        entries.AddRange(tabs.Select(tab => new Spot(tab, 0, null, tab.Title)));
                    }
                }
                var titleView = Shell.GetTitleView(page) ?? NavigationPage.GetTitleView(page);
                if (titleView != null)
                {
                    Walk(titleView, entries, 0, ref items, null);
                }
                foreach (var toolbarItem in page.ToolbarItems)
                {
                    entries.Add(new Spot(toolbarItem, 0, $"ToolbarItem \"{toolbarItem.Text}\"", toolbarItem.Text));
                }
            }
            Walk(top, entries, 0, ref items, null);
            return entries;
        }

        /// <summary>The flyout behaviour the page gets: its own, else its section's, item's or the shell's.</summary>
        static FlyoutBehavior FlyoutBehaviorOf(Page page)
        {
            for (Element element = page; element != null; element = element.Parent)
            {
                if (element.IsSet(Shell.FlyoutBehaviorProperty) || element is Shell)
                {
                    return (FlyoutBehavior)element.GetValue(Shell.FlyoutBehaviorProperty);
                }
            }
            return FlyoutBehavior.Disabled;
        }

        void Walk(Element element, List<Spot> entries, int depth, ref int items, Spot item)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                {
                    return;
                }
                if (Xamarin.Forms.Platform.Android.Platform.GetRenderer(visual) == null && phone.Activity != null)
                {
                    var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(visual, phone.Activity);
                    if (renderer != null)
                    {
                        Xamarin.Forms.Platform.Android.Platform.SetRenderer(visual, renderer);
                    }
                }
                if (visual is WebView webView && !webViews.TryGetValue(webView, out _))
                {
                    Browse(webView);
                }
                if (visual is ScrollView scrollView && !scrollViews.TryGetValue(scrollView, out _))
                {
                    // As its renderer does once scrolled, so that the app's ScrollToAsync returns.
                    scrollViews.Add(scrollView, null);
                    ((IScrollViewController)scrollView).ScrollToRequested += (sender, e) => ((IScrollViewController)scrollView).SendScrollFinished();
                }
            }
            var entry = Describe(element, item);
            if (entry != null)
            {
                entry.Depth = depth;
                entries.Add(entry);
            }
            var inner = depth + (entry?.Line != null ? 1 : 0);
            switch (element)
            {
                case ToolkitPopup popup:
                    if (popup.Content != null)
                    {
                        Walk(popup.Content, entries, inner, ref items, item);
                    }
                    return;
                case ListView listView:
                    WalkList(listView, entries, inner, ref items);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView, entries, inner, ref items);
                    return;
                case Layout layout when IsItemsLayout(layout):
                    foreach (var child in layout.Children)
                    {
                        WalkItem((View)child, child.BindingContext, layout, -1, null, entries, inner, ref items);
                    }
                    return;
                case WebView webView when pages.TryGetValue(webView, out var page):
                    entries.AddRange(page.Item2.Select(link => new Spot(webView, inner, $"Link \"{link.Text}\" ({link.Href})", link.Text, item) { Href = link.Href }));
                    return;
                case Label label when label.FormattedText != null:
                    foreach (var span in label.FormattedText.Spans.Where(s => s.GestureRecognizers.Count > 0))
                    {
                        entries.Add(new Spot(label, depth + 1, $"Span \"{span.Text}\" (tap)", span.Text, item) { Span = span });
                    }
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, entries, inner, ref items, item);
            }
        }

        /// <summary>A web view that came on the screen goes to its address, and to each address it gets later; the
        /// scripts the app runs on its pages are printed.</summary>
        void Browse(WebView webView)
        {
            webViews.Add(webView, null);
            webView.EvaluateJavaScriptRequested += script =>
            {
                phone.Print("[webview] runs " + script);
                return Task.FromResult("null");
            };
            webView.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                {
                    GoTo(webView);
                }
            };
            GoTo(webView);
        }

        /// <summary>As a phone's web view, at its address or a link followed on its page: Navigating, and unless the
        /// app cancels, the page ([webview]; one of this machine is fetched for its links) and Navigated.</summary>
        void GoTo(WebView webView, string link = null)
        {
            var source = link == null ? webView.Source as UrlWebViewSource : new UrlWebViewSource { Url = link };
            if (source == null || string.IsNullOrEmpty(source.Url))
            {
                return;
            }
            var url = source.Url;
            Device.BeginInvokeOnMainThread(() =>
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                webView.SendNavigating(navigating);
                if (navigating.Cancel)
                {
                    return;
                }
                phone.Print("[webview] " + url);
                pages.AddOrUpdate(webView, Tuple.Create(url, Links(url)));
                webView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
            });
        }

        /// <summary>The links (text, address) of the page at the address, when it is a page of this machine; none else.</summary>
        static List<(string Text, string Href)> Links(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var address) || !address.IsLoopback || !address.Scheme.StartsWith("http"))
            {
                return new List<(string, string)>();
            }
            string html;
            try
            {
                html = pageClient.GetStringAsync(address).Result;
            }
            catch (AggregateException)
            {
                // Not there: a page with no links.
                return new List<(string, string)>();
            }
            return Regex.Matches(html, @"<a\b[^>]*\bhref\s*=\s*""([^""]*)""[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline)
                .Select(m => (WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]+>", "")).Trim(), new Uri(address, WebUtility.HtmlDecode(m.Groups[1].Value)).ToString()))
                .ToList();
        }

        static bool IsItemsLayout(Layout layout) => BindableLayout.GetItemsSource(layout) != null || layout.GetType().GetProperty("ItemsSource")?.GetValue(layout) is IEnumerable;

        void WalkList(ListView listView, List<Spot> entries, int depth, ref int items)
        {
            if (listView.HeaderElement is Element header)
            {
                Walk(header, entries, depth, ref items, null);
            }
            ITemplatedItemsList<Cell> templated = listView.TemplatedItems;
            var groups = listView.IsGroupingEnabled ? Enumerable.Range(0, templated.Count).Select(g => templated.GetGroup(g)).ToList() : new List<ITemplatedItemsList<Cell>> { templated };
            foreach (var group in groups)
            {
                if (listView.IsGroupingEnabled)
                {
                    WalkCell(group.HeaderContent, entries, depth, ref items, null);
                }
                for (var i = 0; i < group.Count; i++)
                {
                    WalkItem(null, group[i].BindingContext, listView, i, group[i], entries, depth, ref items);
                }
            }
            if (listView.FooterElement is Element footer)
            {
                Walk(footer, entries, depth, ref items, null);
            }
        }

        void WalkCell(Cell cell, List<Spot> entries, int depth, ref int items, Spot item)
        {
            switch (cell)
            {
                case ViewCell viewCell when viewCell.View != null:
                    Walk(viewCell.View, entries, depth, ref items, item);
                    break;
                case TextCell textCell:
                    entries.Add(new Spot(textCell, depth, $"\"{textCell.Text}\"" + (string.IsNullOrEmpty(textCell.Detail) ? "" : $" \"{textCell.Detail}\""), textCell.Text, item));
                    break;
            }
        }

        void WalkItems(ItemsView itemsView, List<Spot> entries, int depth, ref int items)
        {
            if (itemsView is StructuredItemsView structured && structured.Header is View header)
            {
                // As the phone's list adds its header view: a logical child, bound as the list is.
                header.Parent ??= itemsView;
                Walk(header, entries, depth, ref items, null);
            }
            var source = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (source.Count == 0)
            {
                switch (itemsView.EmptyView)
                {
                    case View view:
                        Walk(view, entries, depth, ref items, null);
                        break;
                    case string text:
                        entries.Add(new Spot(itemsView, depth, $"(empty) \"{text}\"", text));
                        break;
                }
                return;
            }
            var views = itemViews.GetOrCreateValue(itemsView);
            for (var i = 0; i < source.Count; i++)
            {
                var item = source[i];
                if (item == null)
                {
                    continue;
                }
                if (!views.TryGetValue(item, out var view))
                {
                    var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                    var content = template?.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item.ToString() };
                    view.BindingContext = item;
                    view.Parent = itemsView;
                    views[item] = view;
                }
                WalkItem(view, item, itemsView, i, null, entries, depth, ref items);
            }
        }

        void WalkItem(View view, object item, Element list, int index, Cell cell, List<Spot> entries, int depth, ref int items)
        {
            var number = ++items;
            var start = new Spot(cell ?? (Element)view, depth, $"#{number}", null) { ItemNumber = number, ItemStart = true, List = list, Item = item, ItemIndex = index, Cell = cell, ItemRoot = view ?? (cell as ViewCell)?.View };
            entries.Add(start);
            if (cell != null)
            {
                WalkCell(cell, entries, depth + 1, ref items, start);
            }
            else
            {
                Walk(view, entries, depth + 1, ref items, start);
            }
        }

        /// <summary>The entry of one element, or null for a plain container; its line is null when there is no
        /// text to show.</summary>
        static Spot Describe(Element element, Spot item)
        {
            // The root of a templated view (a drop-down box's frame) goes by the templated view's name.
            var name = element.StyleId ?? element.AutomationId ?? TemplateName(element);
            var named = string.IsNullOrEmpty(name) ? "" : " " + name;
            var tap = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? " (tap)" : "";
            var disabled = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : "";
            string line;
            var texts = new List<string>();
            switch (element)
            {
                case Button button:
                    line = $"Button{named} \"{button.Text}\"";
                    texts.Add(button.Text);
                    break;
                case ImageButton imageButton:
                    line = $"ImageButton{named} ({Source(imageButton.Source)})";
                    texts.Add(Source(imageButton.Source));
                    break;
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (string.IsNullOrEmpty(text) && named.Length == 0)
                    {
                        return null;
                    }
                    line = $"Label{named} \"{text}\"";
                    texts.Add(text);
                    break;
                case Xamarin.Forms.Entry field:
                    line = $"Entry{named} = \"{(field.IsPassword ? new string('*', field.Text?.Length ?? 0) : field.Text)}\" [{field.Placeholder}]" + (field.IsReadOnly ? " (read-only)" : "");
                    texts.Add(field.Placeholder);
                    break;
                case Editor editor:
                    line = $"Editor{named} = \"{editor.Text}\" [{editor.Placeholder}]" + (editor.IsReadOnly ? " (read-only)" : "");
                    texts.Add(editor.Placeholder);
                    break;
                case SearchBar searchBar:
                    line = $"SearchBar{named} = \"{searchBar.Text}\" [{searchBar.Placeholder}]";
                    texts.Add(searchBar.Placeholder);
                    break;
                case Picker picker:
                    line = $"Picker{named} = \"{(picker.SelectedIndex >= 0 ? Options(picker).ElementAtOrDefault(picker.SelectedIndex) : "")}\" [{picker.Title}] of {string.Join(" | ", Options(picker))}";
                    texts.Add(picker.Title);
                    break;
                case DatePicker datePicker:
                    line = $"DatePicker{named} = {datePicker.Date.ToString(string.IsNullOrEmpty(datePicker.Format) ? "d" : datePicker.Format, CultureInfo.CurrentCulture)}";
                    break;
                case TimePicker timePicker:
                    line = $"TimePicker{named} = {timePicker.Time}";
                    break;
                case Switch toggle:
                    line = $"Switch{named} = {(toggle.IsToggled ? "on" : "off")}";
                    break;
                case CheckBox checkBox:
                    line = $"CheckBox{named} = {(checkBox.IsChecked ? "checked" : "unchecked")}";
                    break;
                case RadioButton radio:
                    line = $"RadioButton{named} \"{radio.Content}\" = {(radio.IsChecked ? "on" : "off")}";
                    texts.Add(radio.Content?.ToString());
                    break;
                case Stepper stepper:
                    line = $"Stepper{named} = {stepper.Value}";
                    break;
                case ProgressBar progressBar:
                    line = $"ProgressBar{named} = {progressBar.Progress:P0}";
                    break;
                case ActivityIndicator indicator:
                    if (!indicator.IsRunning)
                    {
                        return null;
                    }
                    line = $"ActivityIndicator{named} (running)";
                    break;
                case WebView webView:
                    line = $"WebView{named} ({(pages.TryGetValue(webView, out var page) ? page.Item1 : null) ?? (webView.Source as UrlWebViewSource)?.Url ?? (webView.Source is HtmlWebViewSource html ? $"a page of {html.Html?.Length ?? 0} characters: \"{Text(html.Html)}\"" : "empty")})";
                    break;
                case Image image:
                    // A plain picture is left out; one that the app's state shows, hides or changes (a check mark) is not, nor
                    // one whose frame takes taps (a copy icon), nor a font icon whose tap is its container's (a cart button of an icon).
                    if (named.Length == 0 && tap.Length == 0 && !image.IsSet(VisualElement.IsVisibleProperty) && image.Triggers.Count == 0 && !(image.Source is FontImageSource)
                        && !(image.Parent is Frame frame && frame.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                    {
                        return null;
                    }
                    line = $"Image{named} ({Source(image.Source)})";
                    texts.Add(Source(image.Source));
                    break;
                case View other when tap.Length > 0 || named.Length > 0 && !(other is Layout) && !(other is ContentView):
                    line = other.GetType().Name + named;
                    break;
                default:
                    return named.Length > 0 ? new Spot(element, 0, null, null, item) : null;
            }
            return new Spot(element, 0, line + tap + disabled, null, item, texts);
        }

        /// <summary>What a page of HTML reads: its text without the tags.</summary>
        static string Text(string html)
        {
            return System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html ?? "", "<[^>]*>", " "), @"\s+", " ").Trim();
        }

        static List<string> Options(Picker picker)
        {
            if (picker.ItemsSource == null)
            {
                return picker.Items.ToList();
            }
            return picker.ItemsSource.Cast<object>().Select(option =>
            {
                if (picker.ItemDisplayBinding is Binding binding && option != null)
                {
                    var probe = new Label { BindingContext = option };
                    probe.SetBinding(Label.TextProperty, new Binding(binding.Path, converter: binding.Converter, converterParameter: binding.ConverterParameter, stringFormat: binding.StringFormat));
                    return probe.Text;
                }
                return option?.ToString();
            }).ToList();
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return "icon " + string.Join(" ", (font.Glyph ?? "").EnumerateRunes().Select(rune => $"U+{rune.Value:X4}"));
                case null:
                    return "no image";
                default:
                    return source.GetType().Name;
            }
        }

        /// <summary>One visible element and its line on the screen; list items start with an entry of their
        /// own ("#n").</summary>
        sealed class Spot
        {
            public Spot(Element element, int depth, string line, string text, Spot item = null, List<string> texts = null)
            {
                Element = element;
                Depth = depth;
                Line = line;
                Texts = texts ?? new List<string>();
                if (text != null)
                {
                    Texts.Add(text);
                }
                if (item != null)
                {
                    ItemNumber = item.ItemNumber;
                    List = item.List;
                    Item = item.Item;
                    ItemIndex = item.ItemIndex;
                    Cell = item.Cell;
                    ItemRoot = item.ItemRoot;
                }
            }

            public Element Element { get; }

            public int Depth { get; set; }

            public string Line { get; }

            public List<string> Texts { get; }

            public Span Span { get; set; }

            /// <summary>The address of a link on a web view's page.</summary>
            public string Href { get; set; }

            public int ItemNumber { get; set; }

            public bool ItemStart { get; set; }

            public Element List { get; set; }

            public object Item { get; set; }

            public int ItemIndex { get; set; }

            public Cell Cell { get; set; }

            public Element ItemRoot { get; set; }
        }
    }
}
