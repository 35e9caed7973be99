// Stands in for the Prism and DryIoc namespaces the app imports without using anything from them (Prism.AppModel, Prism.Events, Prism.Plugin.Popups, DryIoc).
using Prism.Ioc;

namespace Prism.AppModel
{
    /// <summary>Declared for the app's using lines; nothing calls it here.</summary>
    public interface IApplicationLifecycleAware
    {
        void OnResume();
        void OnSleep();
    }
}

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }
}

namespace Prism.Plugin.Popups
{
    public static class PopupRegistrationExtensions
    {
        /// <summary>Nothing to do here: every navigation service already pushes popup pages to the popup stack.</summary>
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry) => containerRegistry;
    }
}

namespace DryIoc
{
    public enum IfAlreadyRegistered
    {
        AppendNotKeyed,
        Throw,
        Keep,
        Replace,
        AppendNewImplementation
    }
}
