using System;
using System.Linq;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Reports, money transfers, notifications.</summary>
    [Collection("phone")]
    public class ReportsTests
    {
        private static string Day(DateTime d) => d.ToString("dd/MM/yyyy");

        /// <summary>Orders placed on the server for the seeded account, as if from another device.</summary>
        private static void Place(TestBackend phone, params (string Side, string Type, string Price)[] orders)
        {
            var state = phone.Server;
            lock (state.Gate)
                foreach (var (side, type, price) in orders)
                    Assert.Equal(0, state.Place(state.FindAccount(TestBackend.User), side, "VN30F2612", "1", price, type).Code);
        }

        private static string PickDate(TestDevice phone, string field, DateTime date)
        {
            phone.Phone.Tap(field);
            phone.Phone.Type("calendar", Day(date));
            return phone.Phone.Tap("Đồng ý");
        }

        [Fact]
        public void J33_profit_and_loss_shows_the_days_of_the_range_and_nothing_for_a_range_without_trades()
        {
            using var phone = new TestDevice();
            Place(phone, ("B", "MTL", "0"));
            phone.LogIn();
            phone.Phone.Tap("Tài sản");
            phone.Phone.Wait(2);
            phone.Phone.Tap("Lãi/Lỗ");
            phone.Phone.Tap("btnSearch");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("\"VN30F2612\"", screen);
            Assert.Contains("\"Tổng " + Day(DateTime.Today) + "\"", screen);

            PickDate(phone, "From", DateTime.Today.AddDays(-20));
            PickDate(phone, "To", DateTime.Today.AddDays(-10));
            phone.Phone.Tap("btnSearch");
            screen = phone.Phone.Wait(2);
            Assert.Contains("[Label FromDate] \"" + Day(DateTime.Today.AddDays(-20)) + "\"", screen);
            Assert.DoesNotContain("\"VN30F2612\"", screen);
        }

        [Fact]
        public void J34_todays_orders_and_trades_list_what_was_placed_today()
        {
            using var phone = new TestDevice();
            Place(phone, ("B", "MTL", "0"), ("S", "LO", "1290"));
            phone.LogIn();
            phone.Phone.Wait(3);
            phone.Phone.Tap("menu");
            phone.Phone.Tap("Báo cáo giao dịch");
            phone.Phone.Tap("Lệnh trong ngày");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("(TodayOrdersPage)", screen);
            Assert.Contains("\"VN30F2612\"", screen);
            Assert.Contains("\"Chờ khớp\"", screen);
            Assert.Contains("\"Đã khớp\"", screen);

            phone.Phone.Tap("Lệnh khớp");
            screen = phone.Phone.Wait(2);
            Assert.Contains("TradeResultListView", screen);
            Assert.Contains("\"128,250,000\"", screen);
        }

        [Fact]
        public void J35_order_and_trade_history_list_the_chosen_range()
        {
            using var phone = new TestDevice();
            Place(phone, ("B", "MTL", "0"));
            phone.LogIn();
            phone.Phone.Wait(3);
            phone.Phone.Tap("menu");
            phone.Phone.Tap("Báo cáo giao dịch");
            phone.Phone.Tap("Lịch sử lệnh");
            PickDate(phone, "From", DateTime.Today.AddDays(-30));
            phone.Phone.Tap("btnSearch");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("(OrderHistoryPage)", screen);
            Assert.Contains("[Label FromDate] \"" + Day(DateTime.Today.AddDays(-30)) + "\"", screen);
            Assert.Contains("\"VN30F2612\"", screen);
            Assert.Contains("\"TRADED\"", screen);

            phone.Phone.Tap("Lịch sử khớp lệnh");
            phone.Phone.Tap("btnSearch");
            screen = phone.Phone.Wait(2);
            Assert.Contains("DataGridTraded", screen);
            Assert.Contains("\"" + Day(DateTime.Today) + "\"", screen);
            Assert.Contains("\"2,700\"", screen);
        }

        [Fact]
        public void J36_a_transfer_moves_the_cash_and_a_wrong_password_or_too_much_is_refused()
        {
            using var phone = new TestDevice();
            var account = phone.Server.FindAccount(TestBackend.User);
            var before = account.Cash.Deriv;
            phone.LogIn();
            phone.Phone.Tap("Nộp/Rút tiền");
            phone.Phone.Wait(1);
            phone.Phone.Tap("Nộp ký quỹ lên VSD");
            phone.Phone.Wait(2);

            phone.Phone.Type("QuantityEntry", "10000000");
            phone.Phone.Type("entryPassword", "111111");
            phone.Phone.Tap("ConfirmButton");
            Assert.Contains("Sai mật khẩu giao dịch", phone.Phone.Wait(2));
            phone.Phone.Tap("OK");

            phone.Phone.Type("QuantityEntry", "900000000");
            phone.Phone.Type("entryPassword", TestBackend.TradingPassword);
            phone.Phone.Tap("ConfirmButton");
            Assert.Contains("vượt quá", phone.Phone.Wait(2));
            phone.Phone.Tap("OK");
            Assert.Empty(phone.Server.Transfers);

            phone.Phone.Type("QuantityEntry", "10000000");
            phone.Phone.Tap("ConfirmButton");
            Assert.Contains("Thành công", phone.Phone.Wait(2));
            phone.Phone.Tap("OK");

            Assert.Equal(before - 10000000 - 5500, account.Cash.Deriv);
            Assert.Contains("[Label MaxQuantity] \"189,989,000\"", phone.Phone.Wait(2));
        }

        [Fact]
        public void J37_a_pending_transfer_is_listed_and_cancelled_and_the_cash_comes_back()
        {
            using var phone = new TestDevice();
            var state = phone.Server;
            var account = state.FindAccount(TestBackend.User);
            var before = account.Cash.Deriv;
            lock (state.Gate)
            {
                state.Data.TransferSeconds = 600;
                Assert.Equal(0, state.AddTransfer(account, "2", 4000000, "test").Code);
            }
            phone.LogIn();
            phone.Phone.Tap("Nộp/Rút tiền");
            phone.Phone.Wait(1);
            phone.Phone.Tap("Nộp ký quỹ lên VSD");
            phone.Phone.Tap("Lịch sử chuyển tiền");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("(MoneyTransferHisPage)", screen);
            Assert.Contains("\"Chờ duyệt\"", screen);

            phone.Phone.Tap("4,000,000");
            phone.Phone.Tap("Hủy");
            phone.Phone.Tap("Đồng ý");
            Assert.Contains("Thành công", phone.Phone.Wait(2));
            screen = phone.Phone.Tap("OK");

            Assert.Equal(3, state.Transfers.Single().Stt);
            Assert.Equal(before, account.Cash.Deriv);
            Assert.Contains("\"Đã hủy\"", screen);
        }

        [Fact]
        public void J38_the_bell_opens_the_notifications_newest_first_and_the_badge_drops_to_zero()
        {
            using var phone = new TestDevice();
            Place(phone, ("B", "MTL", "0"));
            phone.LogIn();
            var screen = phone.Phone.Wait(3);
            Assert.Contains("[SfBadgeView Badge]", screen);
            Assert.Contains("\"4\"", screen);

            phone.Phone.Tap("Badge");
            screen = phone.Phone.Wait(2);
            Assert.Contains("(NotiPage)", screen);
            var order = new[] { "Mua 1 VN30F2612 khớp giá 1282.5", "Mua 2 VN30F2612", "Nộp tiền thành công", "Thông báo nâng cấp hệ thống" }.Select(t => screen.IndexOf(t, StringComparison.Ordinal)).ToList();
            Assert.DoesNotContain(-1, order);
            Assert.Equal(order.OrderBy(i => i), order);

            phone.Phone.Back();
            screen = phone.Phone.Wait(2);
            Assert.Contains("(OverviewPage)", screen);
            Assert.DoesNotContain("[SfBadgeView Badge]", screen);
            Assert.All(phone.Server.Notices(TestBackend.User), n => Assert.True(phone.Server.IsRead(TestBackend.User, n.Id)));
        }

        [Fact]
        public void J39_a_notification_opens_what_it_refers_to()
        {
            using var phone = new TestDevice();
            var cases = new[]
            {
                ("type=9000&url=https://www.broker.example/news/1", "[phone] opens browser: https://www.broker.example/news/1"),
                ("type=1", "(TodayOrdersPage)"),
                ("type=6000", "(AccountManagementPage)"),
                ("type=2000", "[phone] opens"),
            };
            // Logs in, opens the notifications and taps the newest one's arrow.
            string OpenNewestNotice()
            {
                phone.LogIn();
                phone.Phone.Wait(3);
                phone.Phone.Tap("menu");
                phone.Phone.Tap("Thông báo");
                phone.Phone.Wait(2);
                phone.Phone.Tap("icon_right_arrow_fu.svg");
                return phone.Phone.Wait(2);
            }
            foreach (var (notice, expected) in cases)
            {
                phone.Admin("notify?title=Test&content=Test&" + notice);
                var screen = OpenNewestNotice();
                if (expected.StartsWith("[phone]"))
                    Assert.Contains(phone.Phone.Opened, line => line.StartsWith(expected));
                else
                    Assert.Contains(expected, screen);
                phone.Restart();
            }

            // A matched order of an earlier day opens the order history on that day.
            var day = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 28).AddMonths(-1);
            lock (phone.Server.Gate)
            {
                phone.Server.Data.Notifications.Clear();
                phone.Server.AddNotice(TestBackend.User, "1", "Lệnh khớp", "Mua 1 VN30F2612").Schedule = day.AddHours(12);
            }
            var history = OpenNewestNotice();
            Assert.Contains("(OrderHistoryPage)", history);
            Assert.Contains("\"" + day.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "\"", history);
        }
    }
}
