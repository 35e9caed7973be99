using System.Linq;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Place, conditional and template orders; pending orders, cancel, modify, positions, close, the quick panel.</summary>
    [Collection("phone")]
    public class TradingTests
    {
        private static TestDevice LoggedIn()
        {
            var phone = new TestDevice();
            phone.LogIn();
            return phone;
        }

        private static void PlaceLimitOrder(TestDevice phone, string price, string quantity = "1")
        {
            phone.Phone.Tap("Đặt lệnh");
            phone.Phone.Wait(1);
            phone.Phone.Type("PriceEntry", price);
            phone.Phone.Type("QuantityEntry", quantity);
            phone.Phone.Type("PasswordEntry", TestBackend.TradingPassword);
            phone.Phone.Tap("PlaceOrderButton");
            Assert.Contains("Thành công", phone.Screen());
            phone.Phone.Tap("OK");
        }

        [Fact]
        public void J23_place_a_limit_order_it_trades_when_it_crosses_or_waits_as_pending_until_the_price_moves_through_it()
        {
            using var phone = LoggedIn();
            PlaceLimitOrder(phone, "1283");
            var crossing = Assert.Single(phone.Server.Orders);
            Assert.Equal(("TRADED", 1282.5), (crossing.Status, crossing.AvgPrice)); // the best ask
            PlaceLimitOrder(phone, "1277.7", "2");

            var order = phone.Server.Orders.Last();
            Assert.Equal(("B", 2L, 1277.7, "LO", "ACCEPTED"), (order.Side, order.Qty, order.Price, order.PriceType, order.Status));
            phone.Phone.Tap("Sửa/Hủy lệnh");
            phone.Phone.Wait(1);
            Assert.Contains("\"1,277.7\"", phone.Screen());

            phone.Admin("price?code=VN30F2612&price=1277.6");
            Assert.Equal(("TRADED", 1277.7), (order.Status, order.AvgPrice));
            phone.Phone.Tap("Tài sản");
            var screen = phone.Phone.Wait(2);
            Assert.Contains("\"5\"", screen[screen.IndexOf("listPositions")..screen.IndexOf("\"Đóng\"")]);
            phone.Phone.Tap("menu");
            phone.Phone.Tap("Báo cáo giao dịch");
            phone.Phone.Tap("Lệnh trong ngày");
            phone.Phone.Tap("Lệnh khớp");
            screen = phone.Phone.Wait(2);
            Assert.Contains("\"128,250,000\"", screen);
            Assert.Contains("\"255,540,000\"", screen);
        }

        [Fact]
        public void J24_a_stop_loss_order_is_listed_as_pending_with_its_condition_and_fires_when_the_price_falls_to_its_trigger()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("Đặt lệnh");
            phone.Phone.Wait(1);
            phone.Phone.Tap("ConditionOrderButton");
            phone.Phone.Type("ConditionTypeCombobox", "Cắt lỗ");
            phone.Phone.Tap("StackSell");
            phone.Phone.Type("ActivateTriggerPriceEntry", "1270");
            phone.Phone.Type("PriceEntry", "1269");
            phone.Phone.Type("QuantityEntry", "1");
            phone.Phone.Type("PasswordEntry", TestBackend.TradingPassword);
            phone.Phone.Tap("SendConditionOrderButton");
            phone.Phone.Tap("OK");

            var order = Assert.Single(phone.Server.Orders);
            Assert.Equal(("S", "SL", "PENDING", 1270.0, 1269.0), (order.Side, order.Cond, order.Status, order.CondPrice, order.Price));
            phone.Phone.Tap("Sửa/Hủy lệnh");
            phone.Phone.Wait(1);
            phone.Phone.Tap("VN30F2612");
            Assert.Contains("[Label OrderTypeLabel] \"Lệnh điều kiện SL\"", phone.Screen());

            phone.Admin("price?code=VN30F2612&price=1270");
            Assert.Equal(("TRADED", 1269.9), (order.Status, order.AvgPrice)); // the sell LO at 1269 meets the best bid
            Assert.Equal(1, phone.Server.Pos(phone.Server.FindAccount(TestBackend.User), "VN30F2612").Net);
        }

        [Fact]
        public void J25_order_templates_added_moved_and_deleted_on_the_phone_change_the_servers_list()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("Đặt lệnh");
            phone.Phone.Wait(1);
            phone.Phone.Tap("TemplateOrderButton");
            phone.Phone.Tap("+");
            phone.Phone.Type("QuantityEntry", "2");
            phone.Phone.Type("PriceEntry", "1275");
            phone.Phone.Tap("AddButton");

            var templates = phone.Server.FindAccount(TestBackend.User).Templates;
            Assert.Equal(2, templates.Count);
            Assert.Equal(("1", "2", "1275"), (templates[1].OrderType, templates[1].Qty, templates[1].Price));
            Assert.Contains("\"1,275\"", phone.Screen());

            phone.Phone.Drag("1,275", 0);
            Assert.Equal(new[] { "1275", "1280" }, phone.Server.FindAccount(TestBackend.User).Templates.Select(t => t.Price));
            var screen = phone.Screen();
            Assert.True(screen.IndexOf("\"1,275\"") < screen.IndexOf("\"1,280\""), "the list shows the order saved");

            phone.Phone.Drag("1,280", 0); // indexed from the screen
            Assert.Equal(new[] { "1280", "1275" }, phone.Server.FindAccount(TestBackend.User).Templates.Select(t => t.Price));
            screen = phone.Screen();
            Assert.True(screen.IndexOf("\"1,280\"") < screen.IndexOf("\"1,275\""), "the list shows the order saved");

            phone.Phone.Swipe("1,280");
            phone.Phone.Tap("Xóa");
            phone.Phone.Tap("OK");
            Assert.Equal("1275", Assert.Single(phone.Server.FindAccount(TestBackend.User).Templates).Price);
            Assert.DoesNotContain("\"1,280\"", phone.Screen());
        }

        [Fact]
        public void J26_buy_from_a_template_places_the_templates_order()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("Đặt lệnh");
            phone.Phone.Wait(1);
            phone.Phone.Tap("TemplateOrderButton");
            phone.Phone.Tap("Mua");
            Assert.Contains("(DetailOrderTemplateView)", phone.Screen());
            phone.Phone.Type("PasswordEntry", TestBackend.TradingPassword);
            phone.Phone.Tap("OrderButton");

            Assert.Contains("Thành công", phone.Screen());
            var order = Assert.Single(phone.Server.Orders);
            Assert.Equal(("B", 1L, 1280.0, "LO"), (order.Side, order.Qty, order.Price, order.PriceType));
        }

        [Fact]
        public void J27_pending_orders_list_the_servers_orders_and_a_row_opens_its_detail()
        {
            using var phone = LoggedIn();
            PlaceLimitOrder(phone, "1277.7");

            phone.Phone.Tap("Sửa/Hủy lệnh");
            phone.Phone.Wait(1);
            phone.Phone.Tap("VN30F2612");

            var screen = phone.Screen();
            Assert.Contains("(DetailOrderPage)", screen);
            Assert.Contains($"[Label TranIdLabel] \"{phone.Server.Orders.Single().TranId}\"", screen);
            Assert.Contains("[Label PriceLabel] \"1,277.7\"", screen);
        }

        [Fact]
        public void J28_cancel_an_order_removes_it_from_the_list_and_the_server()
        {
            using var phone = LoggedIn();
            PlaceLimitOrder(phone, "1277.7");
            phone.Phone.Tap("Sửa/Hủy lệnh");
            phone.Phone.Wait(1);

            phone.Phone.Tap("Hủy");
            phone.Phone.Tap("CancelOrderButton");

            Assert.Equal("CANCELLED", phone.Server.Orders.Single().Status);
            phone.Phone.Tap("BackButton");
            phone.Phone.Wait(1);
            Assert.DoesNotContain("1,277.7", phone.Screen());
        }

        [Fact]
        public void J29_modify_an_order_changes_quantity_and_price_on_the_server_and_the_list()
        {
            using var phone = LoggedIn();
            PlaceLimitOrder(phone, "1277.7");
            phone.Phone.Tap("Sửa/Hủy lệnh");
            phone.Phone.Wait(1);

            phone.Phone.Tap("Sửa");
            phone.Phone.Type("entryQuantity", "2.5");
            phone.Phone.Tap("IncreaseQuantityButton"); // a whole number and one more
            phone.Phone.Tap("IncreasePriceButton");
            phone.Phone.Tap("ModifyButton");

            var order = phone.Server.Orders.Single();
            Assert.Equal((3L, 1277.8), (order.Qty, order.Price));
            phone.Phone.Tap("BackButton");
            phone.Phone.Wait(1);
            Assert.Contains("\"1,277.8\"", phone.Screen());
        }

        [Fact]
        public void J30_positions_and_margin_show_what_the_server_computes()
        {
            using var phone = LoggedIn();
            phone.Phone.Tap("Tài sản");
            phone.Phone.Wait(1);

            var screen = phone.Screen();
            Assert.Contains("[SfListView listPositions]", screen);
            Assert.Contains("\"1,500,000\"", screen); // (1282.5 - 1275) x 2 x 100,000
            phone.Phone.Tap("Ký quỹ");
            screen = phone.Screen();
            Assert.Contains("[Label CashAtBroker] \"200,000,000\"", screen);
            Assert.Contains("[Label PositionProfitLoss] \"1,500,000\"", screen);
            Assert.Contains("[Label MarginState] \"AN TOÀN\"", screen);

            // A margin call: the positions now need more than the account holds at VSD.
            lock (phone.Server.Gate)
                phone.Server.FindAccount(TestBackend.User).Cash.Vsd = 40_000_000;
            phone.Phone.Network("off");
            phone.Phone.Network("on"); // the tab refreshes as the network notice closes
            Assert.Contains("[Label MarginState] \"ĐÓNG VỊ THẾ BẮT BUỘC\"", phone.Phone.Wait(1));
        }

        [Fact]
        public void J31_close_a_position_with_the_trading_password_closes_it_even_in_a_margin_call()
        {
            using var phone = new TestDevice();
            var account = phone.Server.FindAccount(TestBackend.User);
            lock (phone.Server.Gate)
                account.Positions.Add(new ServerStub.Position { Code = "VN30F2701", Net = 10, AvgPrice = 1283 });
            phone.Admin("price?code=VN30F2701&price=1200"); // far against the long VN30F2701: no margin is free
            Assert.True(phone.Server.MarginFree(account) < 0);
            phone.LogIn();
            phone.Phone.Tap("Tài sản");
            phone.Phone.Wait(1);

            phone.Phone.Tap("Đóng");
            phone.Phone.Wait(1);
            phone.Phone.Type("entryPassword", TestBackend.TradingPassword);
            phone.Phone.Tap("Gửi lệnh");
            phone.Phone.Wait(1);

            Assert.Contains("Thành công", phone.Screen());
            Assert.Equal("VN30F2701", Assert.Single(account.Positions).Code);
            Assert.Equal(("S", 2L, "TRADED"), (phone.Server.Orders.Single().Side, phone.Server.Orders.Single().Qty, phone.Server.Orders.Single().Status));
        }

        [Fact]
        public void J32_the_quick_panel_shows_positions_and_pending_orders_and_cancels_them()
        {
            using var phone = LoggedIn();
            PlaceLimitOrder(phone, "1277.7");

            // The panel follows the server within its 30-second refresh, before any tap on its refresh icon.
            for (var i = 0; i < 45 && !phone.Screen().Contains("\"1,277.7\""); i++)
                phone.Phone.Wait(1);
            Assert.Contains("\"1,277.7\"", phone.Phone.LastScreen);

            phone.Phone.Tap("icon_change_password_blue.svg");
            phone.Phone.Wait(1);
            var screen = phone.Screen();
            Assert.Contains("[ClosePositionView Page]", screen);
            Assert.Contains("[PendingOrderView Page]", screen);
            Assert.Contains("\"1,277.7\"", screen);

            phone.Phone.Tap("Hủy tất cả");
            Assert.Contains("[CancelOrderView Page]", phone.Screen());
            phone.Phone.Tap("Xác nhận hủy");
            phone.Phone.Wait(1);

            Assert.Equal("CANCELLED", phone.Server.Orders.Single().Status);

            // Close the position from the panel (the template list hides the order form's own "Gửi lệnh").
            phone.Phone.Tap("icon_delete.svg");
            phone.Phone.Tap("Bán");
            phone.Phone.Tap("TemplateOrderButton");
            phone.Phone.Type("entryPassword", TestBackend.TradingPassword);
            phone.Phone.Tap("Gửi lệnh");
            phone.Phone.Wait(1);
            Assert.Empty(phone.Server.FindAccount(TestBackend.User).Positions);

            screen = phone.Phone.Tap("icon_delete.svg");
            var positions = screen.Substring(screen.IndexOf("[ClosePositionView Page]"));
            Assert.DoesNotContain("\"VN30F2612\"", positions.Substring(0, positions.IndexOf("[PendingOrderView Page]")));
            Assert.Contains("Không có dữ liệu", phone.Phone.Tap("Đóng tất cả")); // close all sends nothing
            Assert.Equal(2, phone.Server.Orders.Count);
        }
    }
}
