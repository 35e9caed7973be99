using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Every page opens by the names the app navigates with, with its view model bound.</summary>
    [Collection("phone")]
    public class PagesTests
    {
        [Theory]
        [InlineData("MainContentPage"), InlineData("WatchlistPage"), InlineData("ChartsPage"), InlineData("PlaceOrderPage")]
        [InlineData("TodayOrdersPage"), InlineData("OrderHistoryPage"), InlineData("AccountManagementPage"), InlineData("TransfersPage")]
        [InlineData("ModifyOrderPage"), InlineData("NotiPage"), InlineData("SettingNotiPage"), InlineData("SettingPage")]
        [InlineData("SettingPassWordPage"), InlineData("FeedbackPage"), InlineData("AccountInfoPage"), InlineData("StockDetailPage")]
        [InlineData("IndexesPage"), InlineData("IndexDetailPage"), InlineData("CalendarPage"), InlineData("ClosePositionPage")]
        [InlineData("DetailCancelPage"), InlineData("DetailModifyPage"), InlineData("DetailOrderPage"), InlineData("AddOrderTemplateView")]
        [InlineData("DetailOrderTemplateView"), InlineData("TransferDetailPage"), InlineData("MoneyTransferHisPage"), InlineData("ChangePassFirstPage2")]
        [InlineData("UpdateAppPage"), InlineData("UpdateSystemPopupPage"), InlineData("NetworkErrorPopupPage"), InlineData("ChartStockDetailPage")]
        public void Each_navigation_name_opens_its_page_with_its_view_model(string name)
        {
            using var phone = new TestPhone();

            INavigationResult result = null;
            var parameters = new NavigationParameters { { "IndexCode", "VNI" } };
            phone.Phone.Run(async () => result = await ((App)Application.Current).NavigationNoti.NavigateAsync(name, parameters));

            Assert.True(result.Success, result.Exception?.ToString());
            var page = phone.Phone.Call(() => Shown(phone.Phone.TopPage));
            Assert.Equal(name, page.GetType().Name);
            Assert.EndsWith("ViewModel", page.BindingContext?.GetType().Name);
        }

        private static Page Shown(Page page) =>
            page is FlyoutPage flyout ? Shown(flyout.Detail)
            : page is NavigationPage navigation ? Shown(navigation.CurrentPage)
            : page;
    }
}
