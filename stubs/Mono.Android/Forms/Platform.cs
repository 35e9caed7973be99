// Stands in for Xamarin.Forms' Android platform renderer: shows pages (appearing, alerts) without drawing them.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        private static readonly object Subscriber = new object();
        private static readonly List<AlertArguments> OpenAlerts = new List<AlertArguments>();
        private static List<Page> _shown = new List<Page>();

        /// <summary>The application that LoadApplication showed.</summary>
        public static Application Application { get; private set; }

        /// <summary>Alerts waiting for an answer, the newest last.</summary>
        public static IReadOnlyList<AlertArguments> Alerts => OpenAlerts;

        /// <summary>Pages shown over everything else (popups), the top-most last; set by the phone.</summary>
        public static Func<IEnumerable<Page>> Overlays { get; set; } = () => Enumerable.Empty<Page>();

        /// <summary>The page on top: the last overlay, else the last modal page, else the main page.</summary>
        public static Page TopPage =>
            Overlays().LastOrDefault() ?? Application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? Application?.MainPage;

        internal static void Attach(global::Android.OS.Looper looper)
        {
            OpenAlerts.Clear();
            _shown = new List<Page>();
            Application = null;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, "Xamarin.SendAlert");
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, "Xamarin.SendAlert", (page, alert) =>
            {
                OpenAlerts.Add(alert);
                alert.Result.Task.ContinueWith(_ => Device.BeginInvokeOnMainThread(() => OpenAlerts.Remove(alert)));
            });
            looper.Idle += Refresh;
        }

        internal static void Load(Application application)
        {
            Application.SetCurrentApplication(application);
            Application = application;
            application.DescendantAdded += (s, e) => Enable(e.Element as VisualElement);
            application.SendStart();
            Refresh();
        }

        /// <summary>The app is closed: the pages in view disappear and the app goes to sleep.</summary>
        public static void Close()
        {
            foreach (var page in _shown.AsEnumerable().Reverse().Concat(Overlays().Reverse()))
                page.SendDisappearing();
            _shown = new List<Page>();
            Application?.SendSleep();
        }

        /// <summary>Answers an open alert as its button would.</summary>
        public static void Answer(AlertArguments alert, bool accept)
        {
            OpenAlerts.Remove(alert);
            alert.SetResult(accept);
        }

        // Runs whenever the main thread falls idle: the pages now in view appear, those gone from view disappear.
        private static void Refresh()
        {
            if (Application?.MainPage == null)
                return;
            var shown = new List<Page>();
            foreach (var root in new[] { Application.MainPage }.Concat(Application.MainPage.Navigation.ModalStack).Concat(Overlays()))
                Enable(root);
            for (var page = TopPage; page != null;)
            {
                shown.Add(page);
                if (page is FlyoutPage flyout)
                {
                    if (flyout.IsPresented) shown.Add(flyout.Flyout);
                    page = flyout.Detail;
                }
                else page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            foreach (var page in _shown.Where(p => !shown.Contains(p)).Reverse())
                page.SendDisappearing();
            _shown = shown;
            foreach (var page in shown)
                page.SendAppearing();
        }

        // A web view loads its address when it is set, then tells the page it has navigated, as Android's does.
        private static void Load(WebView web)
        {
            void Navigated()
            {
                if (!(web.Source is UrlWebViewSource url) || string.IsNullOrEmpty(url.Url))
                    return;
                // The web view's Cookies go into the phone's cookie store before the page loads, as Xamarin.Forms' renderer does.
                if (web.Cookies != null)
                    foreach (System.Net.Cookie cookie in web.Cookies.GetCookies(new Uri(url.Url)))
                        global::Android.Webkit.CookieManager.Instance.SetCookie(url.Url, cookie.ToString());
                Device.BeginInvokeOnMainThread(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url.Url, WebNavigationResult.Success)));
            }
            web.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    Navigated();
            };
            Navigated();
        }

        private static void Enable(VisualElement element)
        {
            if (element == null || element.IsPlatformEnabled)
                return;
            element.IsPlatformEnabled = true;
            if (element is WebView web)
                Load(web);
            foreach (var child in ((IElementController)element).LogicalChildren.OfType<VisualElement>())
                Enable(child);
        }
    }
}
