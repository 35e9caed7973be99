// Stands in for Prism's page dialogs (Prism.Services: IPageDialogService, PageDialogService; Prism.Services.Dialogs).
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <summary>Shows alerts through Page.DisplayAlert of the page in front (popup, else modal page, else the main page's current page), on the main thread.</summary>
    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            Device.InvokeOnMainThreadAsync(() =>
                PageNavigationService.VisiblePage()?.DisplayAlert(title, message, cancelButton) ?? Task.CompletedTask);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            Device.InvokeOnMainThreadAsync(() =>
                PageNavigationService.VisiblePage()?.DisplayAlert(title, message, acceptButton, cancelButton) ?? Task.FromResult(false));
    }
}

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        None,
        Abort,
        Cancel,
        Ignore,
        No,
        OK,
        Retry,
        Yes
    }
}
