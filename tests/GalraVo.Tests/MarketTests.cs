using System.Globalization;
using System.Linq;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Overview, price board, indexes, index detail, contract detail, charts, money bar.</summary>
    [Collection("phone")]
    public class MarketTests
    {
        // Logs in (on a new phone unless one is given) and waits for the Overview tab with its rows.
        private static TestDevice LoggedIn(TestDevice phone = null)
        {
            phone ??= new TestDevice();
            phone.LogIn();
            for (var i = 0; i < 20 && !phone.Screen().Contains("\"VN30F2612\""); i++)
                phone.Phone.Wait(0.5);
            Assert.Contains("(OverviewPage)", phone.Phone.LastScreen);
            return phone;
        }

        [Fact]
        public void J16_overview_shows_indexes_and_the_series_and_a_pushed_price_arrives()
        {
            const string reload = "Mất kết nối dữ liệu. Nhấn để tải lại.";
            using var phone = new TestDevice();
            var indexes = phone.Server.Data.Indexes.ToList();
            lock (phone.Server.Gate)
                phone.Server.Data.Indexes.Clear(); // the index feeds answer nothing
            LoggedIn(phone);
            Assert.Contains(reload, phone.Phone.Wait(1));
            phone.Phone.Tap(reload);
            Assert.Contains(reload, phone.Phone.Wait(2)); // the reload failed too: the prompt stays

            lock (phone.Server.Gate)
                phone.Server.Data.Indexes.AddRange(indexes);
            phone.Phone.Tap(reload);
            var screen = phone.Phone.Wait(2);
            Assert.DoesNotContain(reload, screen);
            Assert.Contains("\"1256.32\"", screen); // VNINDEX
            Assert.Contains("\"VNINDEX\"", screen);
            Assert.Contains("\"VN30F2612\"", screen);
            Assert.DoesNotContain("\"1,290.5\"", screen);

            phone.Admin("price?code=VN30F2612&price=1290.5");
            phone.Phone.Wait(1);
            Assert.Contains("\"1,290.5\"", phone.Screen());

            phone.Phone.Tap("stackDown");
            screen = phone.Phone.Tap("GB05");
            Assert.Contains("[Label lbTitle] \"Danh mục theo dõi GB05\"", screen);
            Assert.Contains("\"GB05F2703\"", screen);
            Assert.DoesNotContain("\"VN30F2612\"", screen);

            // The index list shows the rows that the pushes update, also for the strip's indexes that the reload loaded.
            phone.Phone.Tap("icon_arrow_right_gray.svg");
            Assert.Contains("(IndexesPage)", phone.Phone.Wait(1));
            phone.Admin("index?code=VN30&value=1300.5");
            Assert.Contains("\"1300.5\"", phone.Phone.Wait(1));
        }

        [Fact]
        public void J17_a_price_board_row_opens_its_popup_and_sell_opens_the_order()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("icon_arrow_right_black.svg");
            Assert.Contains("(WatchlistPage)", phone.Phone.Wait(1));

            Assert.Contains("\"Xem chi tiết\"", phone.Phone.Tap("VN30F2701"));
            phone.Phone.Tap("Bán");

            var screen = phone.Phone.Wait(1);
            Assert.Contains("(PlaceOrderPage)", screen);
            Assert.Contains("[Label StockCodeLabel] \"VN30F2701\"", screen);
            Assert.Contains("[Label SellSelected]", screen);
        }

        [Fact]
        public void J18_a_starred_index_shows_on_the_overview_strip()
        {
            using var phone = LoggedIn();
            Assert.DoesNotContain("\"VN100\"", phone.Phone.Wait(1));
            phone.Phone.Tap("icon_arrow_right_gray.svg");
            Assert.Contains("(IndexesPage)", phone.Phone.Wait(1));

            phone.Phone.Tap("icon_star_gray.svg"); // the first unstarred index: VN100
            phone.Phone.Back();

            var screen = phone.Phone.Wait(2);
            Assert.Contains("(OverviewPage)", screen);
            Assert.Contains("\"VN100\"", screen);
        }

        [Fact]
        public void J19_index_detail_shows_the_values_and_the_top_stocks()
        {
            using var phone = LoggedIn();
            phone.Phone.Wait(1);
            phone.Phone.Tap("VN30");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("(IndexDetailPage)", screen);
            Assert.Contains("\"1284.6\"", screen);

            phone.Phone.Tap("Tăng mạnh nhất");
            Assert.Contains("[SfDataGrid DataGridUp]", phone.Phone.Wait(1));
            Assert.Contains("\"HPG\"", phone.Screen());
        }

        [Fact]
        public void J20_contract_detail_shows_the_depth_and_a_level_fills_the_order()
        {
            using var phone = LoggedIn();
            phone.Phone.Wait(1);
            phone.Phone.Tap("VN30F2701");
            var screen = phone.Phone.Wait(1);
            Assert.Contains("(StockDetailPage)", screen);
            Assert.Contains("[Label MatchPriceLabel] \"1,283\"", screen);

            phone.Phone.Tap("VN30F2701"); // the code in the title opens the contract list
            phone.Phone.Tap("GB05F2703");
            screen = phone.Phone.Wait(1);
            Assert.Contains("[Label MatchPriceLabel] \"105,120\"", screen);

            phone.Phone.Tap("SellLevel1");
            screen = phone.Phone.Wait(1);
            Assert.Contains("<Đặt lệnh>", screen);
            Assert.Contains("[Label StockCodeLabel] \"GB05F2703\"", screen);
            Assert.Contains("[Entry PriceEntry] \"105130\"", screen);
            Assert.Contains("[Label BuySelected]", screen);
        }

        [Fact]
        public void J20_contract_detail_order_report_menu_opens_todays_orders()
        {
            using var phone = LoggedIn();
            phone.Phone.Wait(1);
            phone.Phone.Tap("VN30F2612");
            phone.Phone.Wait(1);
            phone.Phone.Tap("icon_order_report.svg");
            phone.Phone.Tap("Lệnh trong ngày");
            Assert.Contains("(TodayOrdersPage)", phone.Phone.Wait(1));
        }

        [Fact]
        public void J21_charts_show_the_contract_with_the_session_and_locale()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("menu");
            phone.Phone.Wait(1);
            phone.Phone.Tap("icon_menu_charts.svg");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("(ChartsPage)", screen);
            Assert.Matches(@"\[ChartDetail Chart\] url https://\S+\?symbol=VN30F1M&\S*session=[0-9a-f]{8,}&locale=VI", screen);
        }

        [Fact]
        public void J22_money_bar_shows_the_cash_and_its_arrow_opens_transfers()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("MoneyBarVisibilityChangeButton");
            var screen = phone.Phone.Wait(1);
            var cash = phone.Server.FindAccount(TestBackend.User).Cash;
            Assert.Contains("[MoneyBarView MoneyBar]", screen);
            Assert.Contains("\"" + cash.Vsd.ToString("N0", CultureInfo.GetCultureInfo("en-US")) + "\"", screen);
            Assert.Contains("\"" + cash.Deriv.ToString("N0", CultureInfo.GetCultureInfo("en-US")) + "\"", screen);
            Assert.Contains("\"1,500,000\"", screen); // (1282.5 - 1275) x 2 x 100,000

            // The open bar refreshes within one period of its 45-second timer.
            phone.Admin("price?code=VN30F2612&price=1290");
            for (var i = 0; i < 60 && !phone.Screen().Contains("\"3,000,000\""); i++)
                phone.Phone.Wait(1);
            Assert.Contains("\"3,000,000\"", phone.Screen());

            phone.Phone.Tap("icon_transfer.svg");
            Assert.Contains("<Nộp/Rút tiền>", phone.Phone.Wait(1));
        }
    }
}
