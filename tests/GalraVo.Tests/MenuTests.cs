using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>The main page's menu, settings, web pages, the companion app, support, notices.</summary>
    [Collection("phone")]
    public class MenuTests
    {
        private const string Cookies = @"cookies aspfpt_sessiontoken=\w+; aspfpt_language=VN";

        /// <summary>Logs in and opens the side menu once the app has built it.</summary>
        private static TestDevice LoggedInWithMenu(params string[] before)
        {
            var phone = new TestDevice(before);
            phone.LogIn();
            phone.Phone.Wait(2.5);
            phone.Phone.Tap("menu");
            return phone;
        }

        [Fact]
        public void Menu_items_open_their_tabs_and_pages_and_show_the_unread_count()
        {
            using var phone = LoggedInWithMenu();
            var unread = phone.Server.Notices(TestBackend.User).Count(n => !phone.Server.IsRead(TestBackend.User, n.Id));
            Assert.Matches("\"Thông báo\"\\s+\\[Label\\] \"\"\\s+\\[Label\\] \"" + unread + "\"", phone.Screen());

            Assert.Contains("<Đặt lệnh>", phone.Phone.Tap("Đặt lệnh"));
            phone.Phone.Tap("menu");
            Assert.Contains("<Nộp/Rút tiền>", phone.Phone.Tap("Nộp/Rút tiền"));
            phone.Phone.Tap("menu");
            Assert.Contains("(NotiPage)", phone.Phone.Tap("Thông báo"));
        }

        [Fact]
        public void J3_login_links_open_the_browser()
        {
            using var phone = new TestDevice();
            phone.Phone.Tap("Quên mật khẩu?");
            phone.Phone.Tap("Hỗ trợ");
            phone.Phone.Tap("Đăng ký ngay");

            Assert.Contains(phone.Phone.Opened, l => l.Contains("browser: https://accounts.broker.example/forgotpassword"));
            Assert.Contains(phone.Phone.Opened, l => l.Contains("browser: http://www.broker.example/ho-tro-khach-hang/"));
            Assert.Contains(phone.Phone.Opened, l => l.Contains("browser: https://open.broker.example"));
        }

        [Fact]
        public void J7_profile_opens_account_info_with_the_session_cookies_and_a_lost_session_goes_to_login()
        {
            using var phone = LoggedInWithMenu();
            var screen = phone.Phone.Tap("NGUYỄN VĂN AN");
            Assert.Contains("(AccountInfoPage)", screen);
            Assert.Matches("url https://accounts.broker.example/home\\?s=70&d=mobile " + Cookies, screen);
            Assert.DoesNotContain("running", screen);

            phone.Server.Login(TestBackend.User, TestBackend.Password);
            phone.Phone.Tap("menu");
            phone.Phone.Tap("NGUYỄN VĂN AN");
            Assert.Contains("!! alert", phone.Screen());
            phone.Phone.Tap("OK");
            Assert.Contains("(LoginPage)", phone.Screen());
        }

        [Fact]
        public void J8_password_pages_load_their_addresses_with_the_cookies()
        {
            using var phone = LoggedInWithMenu();
            Assert.Contains("(SettingPassWordPage)", phone.Phone.Tap("Đổi mật khẩu"));

            Assert.Matches("changePassword\\?d=mobile " + Cookies, phone.Phone.Tap("Mật khẩu đăng nhập"));
            phone.Phone.Back();
            Assert.Matches("OptionsPassword\\?d=mobile " + Cookies, phone.Phone.Tap("Mật khẩu giao dịch"));
            phone.Phone.Back();
            Assert.Matches("rsa\\?d=mobile " + Cookies, phone.Phone.Tap("Thẻ RSA"));
        }

        [Fact]
        public void J10_settings_show_the_version_rate_the_app_and_open_notification_settings()
        {
            using var phone = LoggedInWithMenu();
            var headVersion = typeof(GalraVo.Droid.MainActivity).Assembly.GetName().Version.ToString(3);
            Assert.Contains("[Label AppVersion] \"" + headVersion + "\"", phone.Phone.Tap("Cài đặt"));

            phone.Phone.Tap("RateApp");
            Assert.Contains(phone.Phone.Opened, l => l.Contains("store: com.fennevo.welvivel"));
            Assert.Contains("(SettingNotiPage)", phone.Phone.Tap("NotiSetting"));
        }

        [Fact]
        public void J11_starred_items_head_the_menu_and_stay_after_a_restart()
        {
            using var phone = LoggedInWithMenu();
            Assert.DoesNotContain("icon_star_green.svg", phone.Phone.Tap("icon_menu_setting.svg"));
            var screen = phone.Phone.Tap("Biểu đồ");
            Assert.Single(Regex.Matches(screen, "icon_star_green.svg"));
            Assert.Matches("\"Biểu đồ\"\\s+\\[SvgCachedImage\\] image icon_star_green.svg", screen);
            phone.Phone.Tap("Liên hệ");
            phone.Phone.Tap("icon_check_menu.svg");

            const string favourites = "\"Yêu thích\"[^\"]*\"\"[^\"]*\"Biểu đồ\"[^\"]*\"\"[^\"]*\"Liên hệ\"[^\"]*\"\"[^\"]*\"Thị trường\"";
            Assert.Matches(favourites, phone.Screen());
            phone.Restart();
            phone.LogIn();
            phone.Phone.Wait(2.5);
            Assert.Matches(favourites, phone.Phone.Tap("menu"));
        }

        [Fact]
        public void J12_change_app_opens_the_companion_app_or_its_store()
        {
            using var phone = LoggedInWithMenu();
            phone.Phone.Tap("Chuyển sang ứng dụng giao dịch cổ phiếu");
            phone.Phone.Tap("menu");
            phone.Phone.Tap("icon_change_app.svg");

            Assert.Equal(2, phone.Phone.Opened.Count(l => l.Contains("store: com.fennevo.lorbetiav2")));
        }

        [Fact]
        public void J12_the_account_provider_serves_the_login_and_the_heartbeat_to_another_app()
        {
            using var phone = new TestDevice();
            phone.LogIn();
            phone.Phone.Wait(4.5);

            // Another app on the phone asks the provider, which answers from the app's own database.
            System.Environment.SetEnvironmentVariable("GALRAVO_PHONE_DIR", phone.Folder);
            new com.fennevo.welvivel.AccountProvider().AttachInfo(Android.App.Application.Context,
                new Android.Content.PM.ProviderInfo { Authority = com.fennevo.welvivel.AccountProvider.AUTHORITY });
            string Read(string key)
            {
                using var cursor = Android.App.Application.Context.ContentResolver.Query(
                    Android.Net.Uri.Parse("content://com.fennevo.welvivel.AccountProvider/accounts/" + key), null, null, null, null);
                return cursor.MoveToFirst() ? cursor.GetString(0) : null;
            }
            Assert.Equal(TestBackend.User, Read("ClientCode"));
            Assert.True(long.TryParse(Read("StatusFu"), out _));
        }

        [Fact]
        public void J13_call_support_dials_the_number()
        {
            using var phone = LoggedInWithMenu();
            Assert.Contains("\"1900 0000\"", phone.Phone.Tap("Liên hệ"));
            phone.Phone.Tap("1900 0000");

            Assert.Contains(phone.Phone.Opened, l => l.Contains("dials: 1900 0000"));
        }

        [Fact]
        public void J14_feedback_loads_its_page_with_the_cookies()
        {
            using var phone = LoggedInWithMenu();
            var screen = phone.Phone.Tap("Góp ý");

            Assert.Matches("url https://accounts.broker.example/Account/Comment\\?d=mobile " + Cookies, screen);
            Assert.DoesNotContain("running", screen);
        }

        [Fact]
        public void J15_user_guide_opens_in_the_browser()
        {
            using var phone = LoggedInWithMenu();
            phone.Phone.Tap("Hướng dẫn sử dụng");

            Assert.Contains(phone.Phone.Opened, l => l.Contains("browser: https://www.broker.example/support/futures-trading/user-guide/"));
        }

        [Fact]
        public void J40_notification_settings_show_push_and_sound_and_open_the_phone_settings()
        {
            using var phone = LoggedInWithMenu();
            phone.Phone.Tap("Cài đặt");
            var screen = phone.Phone.Tap("NotiSetting");
            Assert.Equal(2, Regex.Matches(screen, "\\[Label\\] \"Bật\"").Count);

            phone.Phone.Tap("SwitchPushNoti");
            phone.Phone.Tap("SwitchSoundNoti");
            Assert.Equal(2, phone.Phone.Opened.Count(l => l.Contains("settings: notifications of com.fennevo.welvivel")));
        }

        [Fact]
        public void J41_maintenance_shows_the_servers_notice()
        {
            using var phone = LoggedInWithMenu();
            phone.Admin("maintenance?on=1&vn=Bảo trì hệ thống giao dịch");
            var screen = phone.Phone.Tap("Góp ý");

            Assert.Contains("(UpdateSystemPopupPage)", screen);
            Assert.Contains("\"Bảo trì hệ thống giao dịch\"", screen);

            // Over: the notice goes. Closed with back, it shows again at the next call.
            phone.Admin("maintenance?on=0");
            Assert.DoesNotContain("(UpdateSystemPopupPage)", phone.Phone.Wait(7));
            phone.Admin("maintenance?on=1");
            phone.Phone.Tap("menu");
            Assert.Contains("(UpdateSystemPopupPage)", phone.Phone.Tap("Góp ý"));
            phone.Phone.Back();
            phone.Phone.Tap("menu");
            Assert.Contains("(UpdateSystemPopupPage)", phone.Phone.Tap("Góp ý"));
        }

        [Fact]
        public void J41_the_network_notice_follows_the_phones_network()
        {
            using var phone = new TestDevice();
            phone.LogIn();

            Assert.Contains("(NetworkErrorPopupPage)", phone.Phone.Network("off"));
            Assert.Contains("(NetworkErrorPopupPage)", phone.Phone.Back());
            Assert.DoesNotContain("(NetworkErrorPopupPage)", phone.Phone.Network("on"));
        }
    }
}
