// Stands in for Prism.Forms' navigation (INavigationService, PageNavigationService, INavigationServiceExtensions) and Prism.Plugin.Popups' PopupExtensions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Container = Prism.Ioc.Container;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangingEventArgs = Xamarin.Forms.PropertyChangingEventArgs;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(Uri uri);
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
    }

    public static class INavigationServiceExtensions
    {
        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name,
            INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true) =>
            navigationService is PageNavigationService service
                ? service.Navigate(name, parameters, useModalNavigation, animated)
                : navigationService.NavigateAsync(name, parameters);
    }

    public static class PopupExtensions
    {
        /// <summary>Closes every popup, top first (OnNavigatedFrom, Destroy), then OnNavigatedTo on the page under them.</summary>
        public static Task<INavigationResult> ClearPopupStackAsync(this INavigationService navigationService,
            INavigationParameters parameters = null, bool animated = true) =>
            PageNavigationService.ClearPopupStackAsync(parameters, animated);
    }

    /// <summary>
    /// The navigation service of one page (Page is null for the application's own service, which
    /// starts from the page in front). Every page it makes gets its own service and its view model.
    /// Uri: "/A/..." replaces the main page; "A" is pushed onto the NavigationPage of the service's
    /// page, or replaces the Detail when the service belongs to a FlyoutPage or its Flyout, or is
    /// pushed modally otherwise (or when useModalNavigation is true); a PopupPage goes to the popup
    /// stack. "NavigationPage/A/B" is a NavigationPage holding A then B; "Flyout/A" makes A its
    /// Detail; "Tabs?selectedTab=A" selects that tab. Everything runs on the main thread.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        private const string SelectedTabKey = "selectedTab";
        private static readonly BindableProperty ServiceProperty = Attached<PageNavigationService>("PrismNavigationService");
        private static readonly BindableProperty TrackedProperty = Attached<bool>("PrismTracked");
        private static readonly BindableProperty ShownProperty = Attached<bool>("PrismShown");
        private static readonly BindableProperty LeavingLeafProperty = Attached<Page>("PrismLeavingLeaf");

        // Pages popped by this class: the pop events leave their lifecycle to the code that popped them.
        private static readonly HashSet<Page> OwnPops = new HashSet<Page>();
        private static IPopupNavigation _hookedPopups;

        private readonly Container _container;

        internal PageNavigationService(Container container, Page page)
        {
            _container = container;
            Page = page;
        }

        /// <summary>The page this service navigates from; null for the application's service.</summary>
        public Page Page { get; }

        public Task<INavigationResult> NavigateAsync(string name) => Navigate(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => Navigate(name, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri) => Navigate(uri?.OriginalString, null, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters) => Navigate(uri?.OriginalString, parameters, null, true);

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) =>
            Run("going back", () => GoBack(parameters ?? new NavigationParameters(), true));

        internal Task<INavigationResult> Navigate(string uri, INavigationParameters parameters, bool? useModalNavigation, bool animated) =>
            Run($"navigating to '{uri}'", async () =>
            {
                var segments = new Queue<string>((uri ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries));
                if (segments.Count == 0)
                    throw new ArgumentException($"The uri '{uri}' names no page.");
                parameters ??= new NavigationParameters();
                if (uri.StartsWith("/") || Application.Current?.MainPage == null)
                    await NavigateAbsolute(segments, parameters, animated);
                else
                    await NavigateFrom(Page != null && !(Page is PopupPage) && IsAlive(Page) ? Page : Leaf(TopLayer(false)),
                        segments, parameters, useModalNavigation, animated);
            });

        internal static Task<INavigationResult> ClearPopupStackAsync(INavigationParameters parameters, bool animated) =>
            Run("clearing the popups", async () =>
            {
                parameters ??= new NavigationParameters();
                var popups = PopupNavigation.Instance.PopupStack.Reverse().ToList();
                if (popups.Count == 0)
                    return;
                foreach (var popup in popups)
                {
                    await Pop(popup, () => PopupNavigation.Instance.RemovePageAsync(popup, animated));
                    NavigatedFrom(popup, parameters);
                    Destroy(popup);
                }
                if (TopLayer(false) is Page under)
                    NavigatedTo(under, parameters);
            });

        /// <summary>The page's own service, made the first time it is asked for.</summary>
        internal static PageNavigationService Of(Page page, Container container)
        {
            if (page.GetValue(ServiceProperty) is PageNavigationService service)
                return service;
            service = new PageNavigationService(container, page);
            page.SetValue(ServiceProperty, service);
            return service;
        }

        /// <summary>The page in front, inside its containers: the top popup, else the top modal page, else the main page.</summary>
        internal static Page VisiblePage() => TopLayer(true) is Page top ? Leaf(top) : null;

        private static async Task<INavigationResult> Run(string what, Func<Task> action)
        {
            try
            {
                HookPopups();
                await action();
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Prism: {what} failed: {e}");
                return new NavigationResult { Exception = e };
            }
        }

        private async Task NavigateAbsolute(Queue<string> segments, INavigationParameters parameters, bool animated)
        {
            var made = new List<(Page Page, INavigationParameters Parameters)>();
            var root = await Build(segments, parameters, made);
            if (root is PopupPage)
                throw new InvalidOperationException("A popup page cannot be the main page.");
            var oldMain = Application.Current.MainPage;
            var oldModals = oldMain?.Navigation.ModalStack.ToList() ?? new List<Page>();
            var previous = oldModals.LastOrDefault() ?? oldMain;
            for (var i = oldModals.Count - 1; i >= 0; i--)
                await Pop(oldModals[i], () => oldMain.Navigation.PopModalAsync(false));
            Application.Current.MainPage = root;
            if (previous != null)
                NavigatedFrom(previous, parameters);
            NavigatedTo(made);
            foreach (var page in oldModals)
                Destroy(page);
            if (oldMain != null)
                Destroy(oldMain);
            Activate(root);
            await Continue(made, segments, parameters, animated);
        }

        private async Task NavigateFrom(Page context, Queue<string> segments, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var type = Registered(SegmentName(segments.Peek())).View;
            var made = new List<(Page Page, INavigationParameters Parameters)>();
            Page page, previous, replaced = null;
            if (typeof(PopupPage).IsAssignableFrom(type))
            {
                previous = TopLayer(true);
                page = await Build(segments, parameters, made);
                await PopupNavigation.Instance.PushAsync((PopupPage)page, animated);
            }
            else if (useModalNavigation != true && FlyoutOf(context) is FlyoutPage flyout)
            {
                previous = replaced = flyout.Detail;
                page = await Build(segments, parameters, made);
                flyout.Detail = page;
                if (flyout.IsPresented)
                    flyout.IsPresented = false;
            }
            else if (useModalNavigation != true && !typeof(NavigationPage).IsAssignableFrom(type)
                && (context as NavigationPage ?? NavigationOf(context)) is NavigationPage navigation)
            {
                previous = navigation.CurrentPage;
                page = await Build(segments, parameters, made);
                await navigation.PushAsync(page, animated);
            }
            else
            {
                previous = TopLayer(false);
                page = await Build(segments, parameters, made);
                await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
            }
            if (previous != null)
                NavigatedFrom(previous, parameters);
            NavigatedTo(made);
            if (replaced != null)
                Destroy(replaced);
            Activate(page);
            await Continue(made, segments, parameters, animated);
        }

        // Segments the new pages did not take are navigated to from the last of them.
        private async Task Continue(List<(Page Page, INavigationParameters Parameters)> made, Queue<string> segments,
            INavigationParameters parameters, bool animated)
        {
            if (segments.Count > 0)
                await Of(made[made.Count - 1].Page, _container).NavigateFrom(made[made.Count - 1].Page, segments, parameters, null, animated);
        }

        private async Task GoBack(INavigationParameters parameters, bool animated)
        {
            // The application's service closes the top popup first, as the back button does.
            if ((Page ?? PopupNavigation.Instance.PopupStack.LastOrDefault()) is PopupPage popup)
            {
                if (!PopupNavigation.Instance.PopupStack.Contains(popup))
                    throw new InvalidOperationException($"The popup {popup.GetType().Name} is closed already.");
                await Pop(popup, () => PopupNavigation.Instance.RemovePageAsync(popup, animated));
                AfterPop(popup, TopLayer(true), parameters);
                return;
            }
            var main = Application.Current?.MainPage;
            for (var page = Page ?? (TopLayer(false) is Page top ? Leaf(top) : null); page != null; page = page.Parent as Page)
            {
                if (page.Parent is NavigationPage navigation && navigation.Navigation.NavigationStack.Count > 1
                    && navigation.Navigation.NavigationStack[0] != page)
                {
                    if (navigation.CurrentPage == page)
                        await Pop(page, () => navigation.PopAsync(animated));
                    else
                        navigation.Navigation.RemovePage(page);
                    AfterPop(page, navigation.CurrentPage, parameters);
                    return;
                }
                if (main != null && main.Navigation.ModalStack.LastOrDefault() == page)
                {
                    await Pop(page, () => main.Navigation.PopModalAsync(animated));
                    AfterPop(page, TopLayer(false), parameters);
                    return;
                }
            }
            throw new InvalidOperationException("There is no page to go back to.");
        }

        // Makes the page of the first segment; a NavigationPage takes the following plain pages as
        // its stack, a FlyoutPage the next segment as its Detail.
        private async Task<Page> Build(Queue<string> segments, INavigationParameters parameters, List<(Page Page, INavigationParameters Parameters)> made)
        {
            var page = CreatePage(segments.Dequeue(), parameters, made);
            if (page is NavigationPage navigation)
            {
                while (segments.Count > 0 && IsPlain(Registered(SegmentName(segments.Peek())).View))
                    await navigation.PushAsync(await Build(segments, parameters, made), false);
                if (navigation.Navigation.NavigationStack.Count == 0)
                    throw new InvalidOperationException("A NavigationPage needs a page after it in the uri.");
            }
            else if (page is FlyoutPage flyout && segments.Count > 0 && !typeof(PopupPage).IsAssignableFrom(Registered(SegmentName(segments.Peek())).View))
            {
                var old = flyout.Detail;
                flyout.Detail = await Build(segments, parameters, made);
                if (old != null)
                    Destroy(old);
            }
            return page;
        }

        private Page CreatePage(string segment, INavigationParameters parameters, List<(Page Page, INavigationParameters Parameters)> made)
        {
            var (view, viewModel) = Registered(SegmentName(segment));
            var page = typeof(NavigationPage).IsAssignableFrom(view) && view.GetConstructor(Type.EmptyTypes) != null
                ? (Page)Activator.CreateInstance(view)
                : (Page)_container.Resolve(view);
            Adopt(page, viewModel ?? _container.ViewModelFor(view));
            var query = segment.IndexOf('?');
            var segmentParameters = new NavigationParameters(query < 0 ? null : segment.Substring(query + 1));
            foreach (var parameter in parameters)
                segmentParameters.Add(parameter.Key, parameter.Value);
            if (page is TabbedPage tabs && segmentParameters.GetValue<string>(SelectedTabKey) is string tab)
                SelectTab(tabs, tab);
            foreach (var target in Targets(page, false).OfType<IInitialize>().ToList())
                target.Initialize(segmentParameters);
            made.Add((page, segmentParameters));
            return page;
        }

        // Gives the page its service and, unless its BindingContext is set, its view model; then the
        // same for the pages it holds (tabs, NavigationPage stack, Flyout and Detail).
        private void Adopt(Page page, Type viewModel)
        {
            var service = Of(page, _container);
            if (viewModel != null && !page.IsSet(BindableObject.BindingContextProperty))
                page.BindingContext = _container.Resolve(viewModel, (typeof(INavigationService), service));
            Track(page);
            foreach (var child in Children(page).ToList())
                Adopt(child, _container.ViewModelFor(child.GetType()));
        }

        private void SelectTab(TabbedPage tabs, string name)
        {
            var type = _container.TryGetView(name, out var registration) ? registration.View : null;
            bool Is(Page p) => p != null && (type != null ? p.GetType() == type : p.GetType().Name == name);
            var tab = tabs.Children.FirstOrDefault(c => Is(c) || c is NavigationPage n && Is(n.RootPage ?? n.CurrentPage));
            if (tab != null)
                tabs.CurrentPage = tab;
        }

        private (Type View, Type ViewModel) Registered(string name)
        {
            if (_container.TryGetView(name, out var registration))
                return registration;
            if (name == nameof(NavigationPage))
                return (typeof(NavigationPage), null);
            throw new InvalidOperationException($"No page is registered for navigation as '{name}'.");
        }

        private static string SegmentName(string segment) => segment.Split('?')[0];

        private static bool IsPlain(Type view) => !typeof(NavigationPage).IsAssignableFrom(view) && !typeof(PopupPage).IsAssignableFrom(view);

        private static BindableProperty Attached<T>(string name) =>
            BindableProperty.CreateAttached(name, typeof(T), typeof(PageNavigationService), default(T));

        private static async Task Pop(Page page, Func<Task> pop)
        {
            OwnPops.Add(page);
            try
            {
                await pop();
            }
            finally
            {
                OwnPops.Remove(page);
            }
        }

        private static void AfterPop(Page popped, Page under, INavigationParameters parameters)
        {
            NavigatedFrom(popped, parameters);
            if (under != null)
                NavigatedTo(under, parameters);
            Destroy(popped);
        }

        // Pops not made here (back button, the app's own PopAsync, a popup closed by the phone).
        internal static void OnModalPopped(Page page) => OnPopped(page, () => TopLayer(false));

        private static void OnNavigationPagePopped(object sender, NavigationEventArgs e) => OnPopped(e.Page, () => ((NavigationPage)sender).CurrentPage);

        private static void OnPopupPopped(object sender, PopupNavigationEventArgs e) => OnPopped(e.Page, () => TopLayer(true));

        private static void OnPopped(Page page, Func<Page> under)
        {
            if (page != null && !OwnPops.Contains(page) && page.GetValue(ServiceProperty) != null)
                Guard(() => AfterPop(page, under(), new NavigationParameters()));
        }

        private static void OnPoppedToRoot(object sender, NavigationEventArgs e)
        {
            if (e is PoppedToRootEventArgs args)
                Guard(() =>
                {
                    foreach (var page in args.PoppedPages.Where(p => !OwnPops.Contains(p) && p.GetValue(ServiceProperty) != null).ToList())
                    {
                        NavigatedFrom(page, new NavigationParameters());
                        Destroy(page);
                    }
                });
        }

        private static void HookPopups()
        {
            var popups = PopupNavigation.Instance;
            if (_hookedPopups == popups)
                return;
            if (_hookedPopups != null)
                _hookedPopups.Popped -= OnPopupPopped;
            _hookedPopups = popups;
            popups.Popped += OnPopupPopped;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Prism: page lifecycle failed: {e}");
            }
        }

        // ---- the pages' structure ----

        private static Page TopLayer(bool withPopups)
        {
            if (withPopups && PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupPage popup)
                return popup;
            var main = Application.Current?.MainPage;
            return main?.Navigation.ModalStack.LastOrDefault() ?? main;
        }

        private static IEnumerable<Page> Children(Page page) => page switch
        {
            NavigationPage navigation => navigation.Navigation.NavigationStack,
            FlyoutPage flyout => new[] { flyout.Flyout, flyout.Detail }.Where(p => p != null),
            TabbedPage tabs => tabs.Children,
            _ => Enumerable.Empty<Page>()
        };

        private static Page Shown(Page page) => page switch
        {
            NavigationPage navigation => navigation.CurrentPage,
            FlyoutPage flyout => flyout.Detail,
            TabbedPage tabs => tabs.CurrentPage,
            _ => null
        };

        private static Page Leaf(Page page)
        {
            while (Shown(page) is Page shown && shown != page)
                page = shown;
            return page;
        }

        // The navigation page a page is pushed in, through the tabbed page it may be a tab of.
        private static NavigationPage NavigationOf(Page page)
        {
            while (page.Parent is TabbedPage tabs)
                page = tabs;
            return page.Parent as NavigationPage;
        }

        private static FlyoutPage FlyoutOf(Page page)
        {
            if (page is FlyoutPage flyout)
                return flyout;
            for (var p = page; p?.Parent is Page parent; p = parent)
                if (parent is FlyoutPage f && f.Flyout == p)
                    return f;
            return null;
        }

        private static bool IsAlive(Page page)
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is Application)
                    return true;
            return false;
        }

        private static bool OnCurrentChain(Page page)
        {
            for (var p = page; p.Parent is Page parent; p = parent)
                if ((parent is NavigationPage || parent is TabbedPage) && Shown(parent) != p)
                    return false;
            return true;
        }

        // ---- the lifecycle calls ----

        // The page and its own view model, then (deep) the pages shown inside it, up to one of stopAt.
        private static List<object> Targets(Page page, bool deep, ICollection<Page> stopAt = null)
        {
            var targets = new List<object>();
            for (var p = page; p != null; p = deep ? Shown(p) : null)
            {
                if (p != page && stopAt != null && stopAt.Contains(p))
                    break;
                AddOnce(targets, p);
                if (p.IsSet(BindableObject.BindingContextProperty) && p.BindingContext != null)
                    AddOnce(targets, p.BindingContext);
            }
            return targets;
        }

        private static void AddOnce(List<object> list, object item)
        {
            if (!list.Any(x => ReferenceEquals(x, item)))
                list.Add(item);
        }

        private static void NavigatedFrom(Page page, INavigationParameters parameters)
        {
            foreach (var target in Targets(page, true).OfType<INavigatedAware>().ToList())
                target.OnNavigatedFrom(parameters);
        }

        private static void NavigatedTo(Page page, INavigationParameters parameters)
        {
            foreach (var target in Targets(page, true).OfType<INavigatedAware>().ToList())
                target.OnNavigatedTo(parameters);
        }

        // Each new page with its own segment's parameters, and the pages shown inside it that the uri did not name.
        private static void NavigatedTo(List<(Page Page, INavigationParameters Parameters)> made)
        {
            var pages = made.Select(m => m.Page).ToList();
            var done = new List<object>();
            foreach (var (page, parameters) in made)
                foreach (var target in Targets(page, true, pages))
                    if (!done.Any(d => ReferenceEquals(d, target)))
                    {
                        done.Add(target);
                        (target as INavigatedAware)?.OnNavigatedTo(parameters);
                    }
        }

        private static void Destroy(Page page)
        {
            foreach (var child in Children(page).ToList())
                Destroy(child);
            Untrack(page);
            foreach (var target in Targets(page, false))
            {
                if (target is IActiveAware active && active.IsActive)
                    active.IsActive = false;
                (target as IDestructible)?.Destroy();
            }
        }

        // ---- IActiveAware: the page in front inside a shown TabbedPage or NavigationPage is active ----

        private static void Activate(Page root)
        {
            MarkShown(root);
            if (OnCurrentChain(root))
                SetActive(Leaf(root), true);
        }

        private static void MarkShown(Page page)
        {
            page.SetValue(ShownProperty, true);
            foreach (var child in Children(page))
                MarkShown(child);
        }

        private static void SetActive(Page page, bool value)
        {
            foreach (var target in Targets(page, false).OfType<IActiveAware>().ToList())
                if (target.IsActive != value)
                    target.IsActive = value;
        }

        private static void Track(Page page)
        {
            if (!(page is NavigationPage || page is TabbedPage) || (bool)page.GetValue(TrackedProperty))
                return;
            page.SetValue(TrackedProperty, true);
            page.PropertyChanging += OnContainerChanging;
            page.PropertyChanged += OnContainerChanged;
            if (page is NavigationPage navigation)
            {
                navigation.Popped += OnNavigationPagePopped;
                navigation.PoppedToRoot += OnPoppedToRoot;
            }
        }

        private static void Untrack(Page page)
        {
            if (!(bool)page.GetValue(TrackedProperty))
                return;
            page.SetValue(TrackedProperty, false);
            page.PropertyChanging -= OnContainerChanging;
            page.PropertyChanged -= OnContainerChanged;
            if (page is NavigationPage navigation)
            {
                navigation.Popped -= OnNavigationPagePopped;
                navigation.PoppedToRoot -= OnPoppedToRoot;
            }
        }

        private static void OnContainerChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(NavigationPage.CurrentPage))
                ((Page)sender).SetValue(LeavingLeafProperty, Leaf((Page)sender));
        }

        private static void OnContainerChanged(object sender, PropertyChangedEventArgs e)
        {
            var container = (Page)sender;
            if (e.PropertyName != nameof(NavigationPage.CurrentPage) || !(bool)container.GetValue(ShownProperty))
                return;
            Guard(() =>
            {
                var leaving = (Page)container.GetValue(LeavingLeafProperty);
                container.ClearValue(LeavingLeafProperty);
                var leaf = Leaf(container);
                if (leaving == leaf)
                    return;
                if (leaving != null)
                    SetActive(leaving, false);
                if (OnCurrentChain(container))
                {
                    MarkShown(leaf);
                    SetActive(leaf, true);
                }
            });
        }
    }
}
