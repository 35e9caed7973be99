using Prism.Mvvm;
using Prism.Navigation;

namespace GalraVo.ViewModels
{
    /// <summary>
    /// Base of the page view models: the page's navigation service and Prism's navigation lifecycle.
    /// </summary>
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, IDestructible
    {
        protected INavigationService _navigationService;

        public ViewModelBase(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        protected INavigationService NavigationService => _navigationService;

        public void Initialize(INavigationParameters parameters) => OnNavigatingTo(parameters);

        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
