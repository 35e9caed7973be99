/*
 * Each time navigation reaches this view model, it pops the first tab of the main tabbed page back
 * to its root page, so that tab opens at its start page.
 */
using GalraVo.Services.PushQuoteService;
using GalraVo.Views.Home;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Home
{
    public class MainContentPageViewModel : ViewModelBase
    {
        public MainContentPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (MainContentPage.ContentPage != null)
            {
                // Requires MainContentPage.ContentPage to be a TabbedPage whose first child is a
                // NavigationPage; any other page type makes this line throw.
                await ((NavigationPage)(MainContentPage.ContentPage as TabbedPage).Children[0]).PopToRootAsync();
            }
         
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
    }
}
