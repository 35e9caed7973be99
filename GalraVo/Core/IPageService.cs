/*
 * Abstracts navigation and alerts: push a page, pop a modal, show one- or two-button alerts, or
 * replace the main page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalraVo.Core
{
 public interface IPageService
 {
  Task PushAsync(Page page);
  Task PopModalAsync();
  Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
  Task DisplayAlert(string title, string message, string accept);
  void SetMainPage(Page page);
  void SetNavigationMainPage(Page page);
 }
}
