// Stands in for Prism's application classes (Prism.PrismApplicationBase, Prism.DryIoc.PrismApplication) and IActiveAware/IPlatformInitializer.
using System;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }

    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    /// <summary>
    /// Builds the container, lets the platform and the app register their types, then calls
    /// OnInitialized, all from the constructor (the app's InitializeComponent goes in OnInitialized).
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        private readonly IPlatformInitializer _platformInitializer;
        private Container _container;

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            _platformInitializer = initializer;
            ModalPopped += (s, e) => PageNavigationService.OnModalPopped(e.Modal);
            Initialize();
        }

        public new static PrismApplicationBase Current => Application.Current as PrismApplicationBase;

        public IContainerProvider Container => _container;

        /// <summary>The application's own navigation service: relative navigation starts from the page in front.</summary>
        protected INavigationService NavigationService { get; set; }

        protected virtual void Initialize()
        {
            _container = new Container();
            RegisterRequiredTypes(_container);
            _platformInitializer?.RegisterTypes(_container);
            RegisterTypes(_container);
            NavigationService = _container.Resolve<INavigationService>();
            OnInitialized();
        }

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IContainerProvider), _container);
            containerRegistry.RegisterInstance(typeof(INavigationService), new PageNavigationService(_container, null));
            containerRegistry.RegisterSingleton(typeof(IPageDialogService), typeof(PageDialogService));
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer)
        {
        }
    }
}
