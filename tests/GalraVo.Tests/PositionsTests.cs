using System.Collections.Generic;
using GalraVo.Models.Dto;
using GalraVo.Models.Dto.Sliders;
using GalraVo.Resources;
using GalraVo.ViewModels.AccountManagement;
using GalraVo.Views.Sliders;
using PhoneStub;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>
    /// J30 (positions and margin status) and J31 (closing positions). The stand-in server does not
    /// answer the positions report here, so the positions a test needs are put into the page's view
    /// model, as the report would.
    /// </summary>
    [Collection("phone")]
    public class PositionsTests
    {
        private static readonly PositionsDto Long = new PositionsDto { StockCode = "VN30F2412", OpenBuy = 3, PendingSell = 1, VMLoss = -1500000 };
        private static readonly PositionsDto Short = new PositionsDto { StockCode = "VN30F2501", OpenSell = 2 };

        private static void Navigate(Phone phone, string name, INavigationParameters parameters = null)
        {
            phone.Run(async () => await ((App)Application.Current).NavigationNoti.NavigateAsync(name, parameters));
            // The account-management page builds its tabs half a second after it becomes active.
            phone.Wait(1);
        }

        [Fact]
        public void View_positions_and_margin_status()
        {
            var phone = TestPhone.Start();
            Navigate(phone, "AccountManagementPage");
            var page = phone.TopPage;
            phone.Run(() =>
            {
                var vm = (AccountManagementPageViewModel)page.BindingContext;
                vm.DataListPositions = new List<PositionsDto> { Long, Short };
                vm.ClosePositionVM.ListPositionAvail = new List<PositionDto> { new PositionDto { Symbol = "VN30F2412", MaxBuyQty = "12", MaxSellQty = "15" } };
                vm.ClosePositionVM.AssetFuture = new AssetFutureDto { Dfpts = "123456789", Dvsd = "50000000", ProfitLossPos = "-1500000" };
                vm.MarginView = new MarginDto { StateCode = 0, State = AppResources._1242 };
            });

            var screen = phone.Screen();
            Assert.Contains("(AccountManagementPage)", screen);
            Assert.Contains("[SfTabView TabContents]", screen);
            Assert.Contains("\"" + AppResources._1058 + "\"", screen);
            Assert.Contains("\"" + AppResources._1175 + "\"", screen);
            Assert.Contains("[SfListView listPositions]", screen);
            Assert.Contains("\"VN30F2501\"", screen);
            Assert.Contains("\"-1,500,000\"", screen);
            Assert.Contains("[SfListView list]", screen);
            Assert.Contains("\"15\"", screen);

            phone.Tap(AppResources._1059);
            screen = phone.Screen();
            Assert.Contains("[Label MarginState] \"" + AppResources._1242 + "\"", screen);
            Assert.Contains("[Label CashAtBroker] \"123,456,789\"", screen);
            Assert.Contains("[Label MarginAtVsd] \"50,000,000\"", screen);
            Assert.Contains("[Label PositionProfitLoss] \"-1,500,000\"", screen);

            phone.Tap(AppResources._1060);
            Assert.Contains("[Button btnSearch]", phone.Screen());
        }

        [Fact]
        public void Close_one_position_or_all_positions()
        {
            var phone = TestPhone.Start();
            Navigate(phone, "AccountManagementPage");
            var page = phone.TopPage;
            phone.Run(() => ((AccountManagementPageViewModel)page.BindingContext).DataListPositions = new List<PositionsDto> { Long, Short });

            // The first row's Close: the long position is closed by a sell of its quantity.
            phone.Tap(AppResources._1153);
            var screen = phone.Screen();
            Assert.Contains("(ClosePositionPage)", screen);
            var rows = screen.Substring(screen.IndexOf("[SfListView Page]"));
            Assert.Contains("\"VN30F2412\"", rows);
            Assert.Contains("\"" + AppResources._1122 + "\"", rows);
            Assert.Contains("\"3\"", rows);
            Assert.DoesNotContain("VN30F2501", rows);
            Assert.Contains("[CustomEntry entryPassword]", screen);

            // Close all: one order for each open position, the short one bought back.
            var parameters = new NavigationParameters { { "CloseAllPosition", new List<PositionsDto> { Long, Short } } };
            Navigate(phone, "ClosePositionPage", parameters);
            screen = phone.Screen();
            rows = screen.Substring(screen.LastIndexOf("[SfListView Page]"));
            Assert.Contains("\"VN30F2412\"", rows);
            Assert.Contains("\"VN30F2501\"", rows);
            Assert.Contains("\"" + AppResources._1121 + "\"", rows);
            Assert.Contains("\"2\"", rows);
        }

        [Fact]
        public void Position_template_selector_picks_the_template_of_the_side()
        {
            var buy = new DataTemplate(() => new Label());
            var sell = new DataTemplate(() => new Label());
            var selector = new PositionTemplateSelector { BuyTemplate = buy, SellTemplate = sell };

            // An open position's side is the side of its open quantity; a closing order's is its own.
            Assert.Same(buy, selector.SelectTemplate(Long, null));
            Assert.Same(sell, selector.SelectTemplate(Short, null));
            Assert.Same(buy, selector.SelectTemplate(new PositionExtend { IsBuy = true }, null));
            Assert.Same(sell, selector.SelectTemplate(new PositionExtend { IsBuy = false }, null));
            Assert.Same(sell, selector.SelectTemplate("no side", null));
            Assert.Equal(3, Long.Quantity);
            Assert.Equal(2, Short.Quantity);
        }
    }
}
