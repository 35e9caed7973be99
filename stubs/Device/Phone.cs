// The stand-in phone: starts the app as Android does and lets a user (or a test) read the screen, type and tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace PhoneStub
{
    public sealed class Phone
    {
        private static readonly string[] AppAssemblies = { "GalraVo", "GalraVo.Android" };
        private Looper _looper;

        /// <summary>Starts the app: its content providers, then its main activity, as Android does.</summary>
        public static Phone Start()
        {
            var phone = new Phone();
            Console.SetOut(new Outside(Outside.Original ??= Console.Out, phone.Opened));
            Network.Route();
            phone._looper = Looper.PrepareMainLooper();
            Platform.Overlays = () => PopupNavigation.Instance.PopupStack;
            var types = AppAssemblies.Select(Assembly.Load).SelectMany(a => a.GetTypes()).ToList();
            phone.Run(() =>
            {
                foreach (var type in types)
                {
                    var provider = type.GetCustomAttribute<ContentProviderAttribute>();
                    if (provider != null)
                        ((ContentProvider)Activator.CreateInstance(type)).AttachInfo(
                            Android.App.Application.Context, new ProviderInfo { Authority = string.Join(";", provider.Authorities) });
                }
                var main = types.First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
                ((Android.App.Activity)Activator.CreateInstance(main)).PerformCreate(null);
            });
            return phone;
        }

        /// <summary>What the app opened outside itself (browser, store, dialer, settings), as the phone printed it.</summary>
        public List<string> Opened { get; } = new List<string>();

        /// <summary>The page in front, under any open alert.</summary>
        public Page TopPage => Call(() => Platform.TopPage);

        /// <summary>Runs an action on the main thread, then waits until the app has settled.</summary>
        public void Run(Action action)
        {
            _looper.InvokeAsync(() => { action(); return 0; }).GetAwaiter().GetResult();
            Settle();
        }

        public T Call<T>(Func<T> func) => _looper.IsCurrentThread ? func() : _looper.InvokeAsync(func).GetAwaiter().GetResult();

        /// <summary>Waits until the main thread is idle and no request is in flight, for a short while running.</summary>
        public void Settle(int maxMilliseconds = 15000)
        {
            var quiet = 0;
            for (var waited = 0; quiet < 300 && waited < maxMilliseconds; waited += 10)
            {
                Thread.Sleep(10);
                quiet = _looper.IsBusy || Network.InFlight > 0 ? 0 : quiet + 10;
            }
        }

        public void Wait(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            Settle();
        }

        /// <summary>Puts text into the entry, editor or picker with that name, as a user typing into it.</summary>
        public void Type(string name, string text) => Run(() =>
        {
            var target = Find(name, byText: false) as VisualElement ?? throw new ArgumentException("no field " + name);
            SetFocused(target, true);
            switch (target)
            {
                case Picker picker:
                    picker.SelectedIndex = Enumerable.Range(0, picker.Items.Count).First(i => picker.Items[i] == text);
                    break;
                case InputView input:
                    input.SetValue(InputView.TextProperty, text);
                    break;
                default:
                    if (target.GetType().GetMethod("TapDate") is { } tapDate)
                        tapDate.Invoke(target, new object[] { DateTime.ParseExact(text, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) });
                    else
                        target.GetType().GetProperty("Text").SetValue(target, text);
                    break;
            }
            SetFocused(target, false);
        });

        /// <summary>Taps what has that name, or else what shows that text; on an open alert, its button.</summary>
        public void Tap(string nameOrText) => Run(() =>
        {
            var alert = Platform.Alerts.LastOrDefault();
            if (alert != null)
            {
                if (nameOrText != alert.Accept && nameOrText != alert.Cancel)
                    throw new ArgumentException("the alert has no button " + nameOrText);
                Platform.Answer(alert, nameOrText == alert.Accept && alert.Accept != null);
                return;
            }
            if (nameOrText == "menu" && Platform.Application.MainPage is FlyoutPage flyout)
            {
                flyout.IsPresented = !flyout.IsPresented;
                return;
            }
            var target = Find(nameOrText, byText: false) ?? Find(nameOrText, byText: true, e => e is Button) ?? Find(nameOrText, byText: true) ?? throw new ArgumentException("nothing to tap: " + nameOrText);
            Activate(target);
        });

        /// <summary>Pulls the list with that name: down to refresh it, or, for a collection, up to the end for more.</summary>
        public void Pull(string name) => Run(() =>
        {
            switch (Find(name, byText: false))
            {
                case ListView list:
                    list.BeginRefresh();
                    break;
                case RefreshView refresh:
                    refresh.IsRefreshing = true;
                    break;
                case ItemsView items:
                    items.SendRemainingItemsThresholdReached();
                    break;
                default:
                    throw new ArgumentException("no list to pull: " + name);
            }
        });

        /// <summary>Closes the app, as swiping it away does.</summary>
        public void Close() => Run(Platform.Close);

        /// <summary>Swipes aside the list row that shows that text (or has that name), as a finger does.</summary>
        public void Swipe(string nameOrText) => Run(() => { var (list, item) = Row(nameOrText); list.SwipeItem(item); });

        /// <summary>Drags the list row that shows that text (or has that name) to the place index (0 = first).</summary>
        public void Drag(string nameOrText, int index) => Run(() => { var (list, item) = Row(nameOrText); list.DragItem(item, index); });

        private (Syncfusion.ListView.XForms.SfListView list, object item) Row(string nameOrText)
        {
            var target = Find(nameOrText, byText: false) ?? Find(nameOrText, byText: true) ?? throw new ArgumentException("nothing shows " + nameOrText);
            for (var element = target; element != null; element = element.Parent)
            {
                var list = element.Parent;
                while (list != null && !(list is Syncfusion.ListView.XForms.SfListView))
                    list = list.Parent;
                if (list is Syncfusion.ListView.XForms.SfListView sfList && element.BindingContext != null
                    && sfList.ItemsSource?.Cast<object>().Contains(element.BindingContext) == true)
                    return (sfList, element.BindingContext);
            }
            throw new ArgumentException(nameOrText + " is in no row of a list that swipes or drags");
        }

        /// <summary>The hardware back button.</summary>
        public void Back() => Run(() =>
        {
            var alert = Platform.Alerts.LastOrDefault();
            if (alert != null)
            {
                Platform.Answer(alert, false);
                return;
            }
            var app = Platform.Application;
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
            }
            else if (app.MainPage.Navigation.ModalStack.LastOrDefault() is Page modal)
            {
                if (!modal.SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
            }
            else if (!app.MainPage.SendBackButtonPressed())
                Console.WriteLine("[phone] the app goes to the background");
        });

        /// <summary>The screen as text: the page in front with its visible controls, any popup, any alert.</summary>
        public string Screen() => Call(() =>
        {
            var text = new StringBuilder();
            var app = Platform.Application;
            if (app?.MainPage == null)
                return "(no page)\n";
            var layers = new[] { app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage }
                .Concat(PopupNavigation.Instance.PopupStack);
            foreach (var layer in layers)
                Write(text, layer, 0, layer);
            foreach (var alert in Platform.Alerts)
                text.AppendLine($"!! alert \"{alert.Title}\": {alert.Message} [{alert.Accept}] [{alert.Cancel}]".Replace(" []", ""));
            return text.ToString();
        });

        // --- screen ---

        private static void Write(StringBuilder text, Element element, int depth, Page page)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var indent = new string(' ', depth * 2);
            switch (element)
            {
                case FlyoutPage flyout:
                    text.AppendLine($"{indent}[menu] {(flyout.IsPresented ? "open" : "closed")}");
                    if (flyout.IsPresented)
                        Write(text, flyout.Flyout, depth + 1, flyout.Flyout);
                    Write(text, flyout.Detail, depth, flyout.Detail);
                    return;
                case NavigationPage navigation:
                    Write(text, navigation.CurrentPage, depth, navigation.CurrentPage);
                    return;
                case TabbedPage tabs:
                    text.AppendLine(indent + "tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? $"<{c.Title}>" : c.Title)));
                    Write(text, tabs.CurrentPage, depth, tabs.CurrentPage);
                    return;
                case Page p:
                    text.AppendLine($"{indent}== {(string.IsNullOrEmpty(p.Title) ? "" : p.Title + " ")}({p.GetType().Name}) ==");
                    foreach (var item in p.ToolbarItems)
                        text.AppendLine($"{indent}  [ToolbarItem] \"{item.Text}\"");
                    if (NavigationPage.GetTitleView(p) is View titleView)
                        Write(text, titleView, depth + 1, p);
                    break;
            }
            var line = Describe(element, page);
            if (line != null)
                text.AppendLine(indent + line);
            var childDepth = line == null ? depth : depth + 1;
            if (element is ListView list)
            {
                var row = 0;
                foreach (Cell cell in (IEnumerable)((ITemplatedItemsView<Cell>)list).TemplatedItems)
                {
                    text.AppendLine($"{indent}  row {row++}:");
                    Write(text, cell is ViewCell viewCell ? viewCell.View : (Element)cell, childDepth + 1, page);
                }
                return;
            }
            if (element is ItemsView items)
            {
                var row = 0;
                foreach (var view in Rows(items))
                {
                    text.AppendLine($"{indent}  row {row++}:");
                    Write(text, view, childDepth + 1, page);
                }
                var ends = Ends(items);
                for (var i = 0; i < ends.Count; i++)
                {
                    text.AppendLine($"{indent}  {(i == 0 && ((StructuredItemsView)items).Header != null ? "header" : "footer")}:");
                    Write(text, ends[i], childDepth + 1, page);
                }
                return;
            }
            foreach (var child in Children(element))
                Write(text, child, childDepth, page);
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemRows =
            new System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        // The rows a collection view shows: its ItemTemplate made for each item, kept while the item stays.
        private static List<View> Rows(ItemsView items)
        {
            var cache = ItemRows.GetOrCreateValue(items);
            var rows = new List<View>();
            foreach (var item in items.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                if (item == null)
                    continue;
                if (!cache.TryGetValue(item, out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    var content = template?.CreateContent();
                    view = content is ViewCell cell ? cell.View : content as View ?? new Label { Text = item.ToString() };
                    view.BindingContext = item;
                    view.Parent = items;
                    cache[item] = view;
                }
                rows.Add(view);
            }
            return rows;
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<string, View>> ItemEnds =
            new System.Runtime.CompilerServices.ConditionalWeakTable<ItemsView, Dictionary<string, View>>();

        // The header and footer a collection view shows around its rows: the view itself, or its template made for it.
        private static List<View> Ends(ItemsView items)
        {
            var ends = new List<View>();
            if (!(items is StructuredItemsView structured))
                return ends;
            var cache = ItemEnds.GetOrCreateValue(items);
            foreach (var (key, value, template) in new[] { ("header", structured.Header, structured.HeaderTemplate), ("footer", structured.Footer, structured.FooterTemplate) })
            {
                if (value == null)
                    continue;
                if (!cache.TryGetValue(key, out var view) || view.BindingContext != value && !(value is View))
                {
                    view = value as View ?? template?.CreateContent() as View ?? new Label { Text = value.ToString() };
                    if (!(value is View))
                        view.BindingContext = value;
                    view.Parent = items;
                    cache[key] = view;
                }
                ends.Add(view);
            }
            return ends;
        }

        private static IEnumerable<Element> Children(Element element) =>
            element is Page && !(element is ContentPage) ? Enumerable.Empty<Element>() : ((IElementController)element).LogicalChildren;

        private static string Describe(Element element, Page page)
        {
            var name = NameOf(element, page);
            var value = ValueOf(element);
            var kind = element.GetType().Name;
            if (element is Layout || element is ContentView && !(element is TemplatedView t && t.GetType().Namespace != "Xamarin.Forms") || element is Page)
            {
                if (name == null || element is Page)
                    return null;
            }
            if (element is Cell && name == null && value == null)
                return null;
            return $"[{kind}{(name == null ? "" : " " + name)}]{(value == null ? "" : " " + value)}";
        }

        private static string ValueOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return Quote(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                case Button button:
                    return Quote(button.Text);
                case Entry entry:
                    return Quote(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('•', entry.Text.Length) : entry.Text)
                        + (string.IsNullOrEmpty(entry.Placeholder) ? "" : $" placeholder \"{entry.Placeholder}\"");
                case Editor editor:
                    return Quote(editor.Text);
                case Picker picker:
                    return Quote(picker.SelectedItem?.ToString() ?? (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")) + $" of {picker.Items.Count}";
                case Switch toggle:
                    return toggle.IsToggled ? "on" : "off";
                case CheckBox check:
                    return check.IsChecked ? "checked" : "unchecked";
                case ActivityIndicator activity:
                    return activity.IsRunning ? "running" : null;
                case TextCell cell:
                    return Quote(cell.Text) + (string.IsNullOrEmpty(cell.Detail) ? "" : " " + Quote(cell.Detail));
                case WebView web:
                    return web.Source is UrlWebViewSource url ? "url " + url.Url + (Android.Webkit.CookieManager.Instance.GetCookie(url.Url) is string sent ? " cookies " + sent : "") : null;
            }
            if (element is ItemsView)
                return null;
            var type = element.GetType();
            foreach (var property in new[] { "Text", "IsChecked", "IsToggled", "Value", "SelectedItem" })
            {
                var info = type.GetProperty(property);
                if (info != null && info.GetIndexParameters().Length == 0)
                {
                    var value = info.GetValue(element);
                    return value is bool b ? (b ? property.Substring(2).ToLower() : "not " + property.Substring(2).ToLower()) : Quote(value?.ToString());
                }
            }
            if (type.GetProperty("Source")?.GetValue(element) is ImageSource source)
                return SourceName(source);
            return null;
        }

        private static string SourceName(ImageSource source)
        {
            var text = source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source.ToString();
            return text == null || text == source.GetType().ToString() ? null : "image " + text.Split('/').Last().Replace("GalraVo.Resources.Svg.", "");
        }

        private static string Quote(string text) => "\"" + (text ?? "") + "\"";

        private static string NameOf(Element element, Page page)
        {
            if (!string.IsNullOrEmpty(element.StyleId) && element.StyleId != element.GetType().FullName)
                return element.StyleId;
            if (element is VisualElement v && !string.IsNullOrEmpty(v.AutomationId))
                return v.AutomationId;
            for (Element owner = element.Parent; owner != null; owner = owner.Parent)
            {
                var field = owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(f => typeof(Element).IsAssignableFrom(f.FieldType) && ReferenceEquals(f.GetValue(owner), element));
                if (field != null)
                    return field.Name;
                if (owner == page)
                    break;
            }
            return null;
        }

        // --- finding and acting ---

        private Element Find(string key, bool byText, Func<Element, bool> only = null)
        {
            var layers = new List<Page>();
            var app = Platform.Application;
            layers.Add(app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage);
            layers.AddRange(PopupNavigation.Instance.PopupStack);
            for (var i = layers.Count - 1; i >= 0; i--)
            {
                var matches = Visible(layers[i], layers[i]).Where(e => (byText ? Shows(e.element, key) && Enabled(e.element) : NameOf(e.element, e.page) == key) && (only == null || only(e.element))).ToList();
                var found = matches.FirstOrDefault(e => !byText || Reacts(e.element));
                found = found.element == null ? matches.FirstOrDefault() : found;
                if (found.element != null)
                    return found.element;
            }
            return null;
        }

        // A disabled view, or one inside a disabled layout, takes no taps: they fall on what lies over it.
        private static bool Enabled(Element element)
        {
            for (; element != null; element = element.Parent)
                if (element is VisualElement visual && !visual.IsEnabled)
                    return false;
            return true;
        }

        // Of two that show the same text, a user taps the one that does something (a label on a popup, not the column header).
        private static bool Reacts(Element element)
        {
            for (; element != null && !(element is Page && !(element.Parent is TabbedPage)); element = element.Parent)
                if (element is Button || element is MenuItem || element is Cell || element is Switch || element is CheckBox || element is Page
                    || (element is Span span ? span.GestureRecognizers : (element as View)?.GestureRecognizers)?.OfType<TapGestureRecognizer>().Any() == true)
                    return true;
            return false;
        }

        private static bool Shows(Element element, string text) =>
            element is Span span ? span.Text == text
            : element is Page page ? page.Title == text
            : element is MenuItem item ? item.Text == text
            : ValueOf(element) is string value && (value == Quote(text) || value == "image " + text);

        // Every element in view, with the page it sits on: tabs, toolbar items and spans included.
        private static IEnumerable<(Element element, Page page)> Visible(Element element, Page page)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return (element, page);
            IEnumerable<Element> children;
            switch (element)
            {
                case FlyoutPage flyout:
                    children = flyout.IsPresented ? new Element[] { flyout.Flyout, flyout.Detail } : new Element[] { flyout.Detail };
                    break;
                case NavigationPage navigation:
                    children = new Element[] { navigation.CurrentPage };
                    break;
                case TabbedPage tabs:
                    children = tabs.Children.Cast<Element>().Where(c => c != tabs.CurrentPage).Concat(new[] { tabs.CurrentPage });
                    break;
                case ListView list:
                    children = ((IEnumerable)((ITemplatedItemsView<Cell>)list).TemplatedItems).Cast<Element>();
                    break;
                case ViewCell cell:
                    children = new Element[] { cell.View };
                    break;
                case ItemsView items:
                    children = Rows(items).Concat(Ends(items));
                    break;
                case Label label when label.FormattedText != null:
                    children = label.FormattedText.Spans;
                    break;
                default:
                    children = Children(element);
                    break;
            }
            if (element is Page p)
                children = children.Concat(p.ToolbarItems).Concat(new Element[] { NavigationPage.GetTitleView(p) });
            foreach (var child in children.Where(c => c != null))
            {
                // A tabbed page's tabs can be tapped by their titles; only the current one shows its content.
                if (element is TabbedPage tabs && child != tabs.CurrentPage)
                    yield return (child, page);
                else
                    foreach (var e in Visible(child, child is Page cp ? cp : page))
                        yield return e;
            }
        }

        private static void Activate(Element target)
        {
            switch (target)
            {
                case Button button:
                    button.SendClicked();
                    return;
                case Page tab when tab.Parent is TabbedPage tabs:
                    tabs.CurrentPage = tab;
                    return;
                case MenuItem item:
                    ((IMenuItemController)item).Activate();
                    return;
                case Cell cell when cell.Parent is ListView list:
                    var index = ((IEnumerable)((ITemplatedItemsView<Cell>)list).TemplatedItems).Cast<Cell>().ToList().IndexOf(cell);
                    list.NotifyRowTapped(index, cell);
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
            }
            // The tap lands on the topmost view: one laid later over the target's grid cell, when it takes taps.
            if (target is View shown && shown.Parent is Grid grid && grid.Children.Skip(grid.Children.IndexOf(shown) + 1)
                    .LastOrDefault(v => v.IsVisible && Covers(v, shown) && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) is View over)
                target = over;
            for (var element = target; element != null; element = element.Parent)
            {
                var recognizers = element is Span span ? span.GestureRecognizers : (element as View)?.GestureRecognizers;
                var tap = recognizers?.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    var view = element;
                    while (!(view is View))
                        view = view.Parent; // a span sits in a FormattedString in its label
                    tap.SendTapped((View)view);
                    return;
                }
                if (element is ViewCell cell && cell.Parent is ListView)
                {
                    Activate(cell);
                    return;
                }
            }
            throw new ArgumentException("nothing happens on tapping " + target.GetType().Name);
        }

        private static bool Covers(View over, View under) =>
            Grid.GetRow(over) <= Grid.GetRow(under) && Grid.GetRow(under) < Grid.GetRow(over) + Grid.GetRowSpan(over)
            && Grid.GetColumn(over) <= Grid.GetColumn(under) && Grid.GetColumn(under) < Grid.GetColumn(over) + Grid.GetColumnSpan(over);

        private static void SetFocused(VisualElement element, bool focused)
        {
            var key = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            element.SetValueFromRenderer(key, focused);
        }
    }

    // Passes what is printed on to the console and keeps the "[phone] ..." lines for the phone's Opened list.
    internal sealed class Outside : System.IO.TextWriter
    {
        public static System.IO.TextWriter Original;
        private readonly System.IO.TextWriter _inner;
        private readonly List<string> _opened;

        public Outside(System.IO.TextWriter inner, List<string> opened)
        {
            _inner = inner;
            _opened = opened;
        }

        public override Encoding Encoding => _inner.Encoding;

        public override void Write(char value) => _inner.Write(value);

        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("[phone]"))
                lock (_opened) _opened.Add(value);
            _inner.WriteLine(value);
        }
    }
}
