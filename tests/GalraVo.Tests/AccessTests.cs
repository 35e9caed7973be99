using System.Linq;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Forced update, log in, first-login password, session expiry, log out, language.</summary>
    [Collection("phone")]
    public class AccessTests
    {
        [Fact]
        public void J1_a_newer_version_on_the_server_forces_the_update()
        {
            using var phone = new TestDevice("version?type=MA_FA&version=2.0.0", "version?type=MA_FI&version=2.0.0");

            var screen = phone.Phone.Wait(1);
            Assert.Contains("(UpdateAppPage)", screen);
            Assert.DoesNotContain("UserEntry", screen);
            phone.Phone.Tap("Cập nhật");
            Assert.Contains(phone.Phone.Opened, line => line.Contains("play.google.com"));
        }

        [Fact]
        public void J2_log_in_opens_the_main_page_and_a_wrong_password_shows_the_reason()
        {
            using var phone = new TestDevice();
            phone.LogIn(TestBackend.User, "wrong");
            var screen = phone.Screen();
            Assert.Contains("!! alert", screen);
            Assert.Contains("(LoginPage)", screen);
            phone.Phone.Tap("OK");

            phone.LogIn();

            screen = phone.Screen();
            Assert.DoesNotContain("(LoginPage)", screen);
            Assert.Contains("(OverviewPage)", screen);
        }

        [Fact]
        public void J2_remember_me_fills_in_the_user_on_the_next_start()
        {
            using var phone = new TestDevice();
            phone.Phone.Tap("Ghi nhớ đăng nhập");
            phone.LogIn();

            phone.Restart();

            Assert.Contains("[CustomEntry UserEntry] \"" + TestBackend.User + "\"", phone.Screen());
        }

        [Fact]
        public void J4_first_login_changes_the_password_and_the_new_one_logs_in()
        {
            using var phone = new TestDevice();
            phone.LogIn(TestBackend.FirstLoginUser, TestBackend.FirstLoginPassword);
            Assert.Contains("(ChangePassFirstPage2)", phone.Screen());
            foreach (var (field, text) in new[] { ("CurrentLoginPass", "wrong1"), ("NewLoginPass", "new999"), ("ConfirmNewLoginPass", "new999"),
                ("CurrentTradePass", "111111"), ("NewTradePass", "222222"), ("ConfirmNewTradePass", "222222") })
                phone.Phone.Type(field, text);
            // A new phone has no stored language: the server answers in the screens' Vietnamese.
            Assert.Contains("Mật khẩu cũ không đúng", phone.Phone.Tap("ExecuteButton"));
            phone.Phone.Tap("OK");
            phone.Phone.Type("CurrentLoginPass", TestBackend.FirstLoginPassword);

            Assert.Contains("Đổi mật khẩu thành công", phone.Phone.Tap("ExecuteButton"));
            phone.Phone.Tap("OK");

            Assert.Contains("(LoginPage)", phone.Screen());
            Assert.Contains("!! alert", phone.LogIn(TestBackend.FirstLoginUser, TestBackend.FirstLoginPassword));
            phone.Phone.Tap("OK");
            Assert.Contains("(OverviewPage)", phone.LogIn(TestBackend.FirstLoginUser, "new999"));
        }

        [Fact]
        public void J5_a_lost_session_asks_to_log_in_again_and_returns_to_the_page()
        {
            using var phone = new TestDevice();
            phone.LogIn();
            phone.LogInElsewhere();

            var screen = phone.Phone.Tap("Tài sản");
            Assert.Contains("!! alert \"Hết phiên đăng nhập\"", screen);
            Assert.Contains("(LoginPage)", phone.Phone.Tap("OK"));

            screen = phone.LogIn();
            Assert.DoesNotContain("(LoginPage)", screen);
            Assert.Contains("<Tài sản>", screen);
        }

        [Fact]
        public void J6_log_out_returns_to_the_login_page_and_the_old_token_is_refused()
        {
            using var phone = new TestDevice();
            // A remembered login stores the password; the next one is not remembered.
            phone.Phone.Tap("Ghi nhớ đăng nhập");
            phone.LogIn();
            phone.Restart();
            phone.Phone.Tap("Ghi nhớ đăng nhập");
            phone.LogIn();
            var storage = System.IO.Path.Combine(phone.Folder, "securestorage.json");
            var token = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(storage)).RootElement.GetProperty("Token").GetString();

            phone.Phone.Tap("menu");
            Assert.Contains("!! alert", phone.Phone.Tap("icon_menu_logout.svg"));
            Assert.Contains("(LoginPage)", phone.Phone.Tap("Đăng xuất"));
            Assert.False(System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(storage)).RootElement.TryGetProperty("Password", out _));

            using var http = new System.Net.Http.HttpClient();
            http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token);
            var answer = http.GetAsync(phone.Address + "/stock-gateway.example/sg/api/gateway/v1/notification/unread/count?app_name=ALL").GetAwaiter().GetResult();
            Assert.Equal(System.Net.HttpStatusCode.Unauthorized, answer.StatusCode);
        }


        [Fact]
        public void J9_the_flag_switches_the_language_and_the_choice_holds_on_the_next_start()
        {
            using var phone = new TestDevice();
            Assert.Contains("\"Đăng nhập\"", phone.Screen());

            phone.Phone.Tap("icon_flag_en.svg");

            Assert.Contains("\"Log in\"", phone.Screen());
            phone.Restart();
            Assert.Contains("\"Log in\"", phone.Screen());
        }
    }
}
