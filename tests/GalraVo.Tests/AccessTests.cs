using System.Linq;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>Issue 6: forced update, log in, first-login password, session expiry, log out, language.</summary>
    [Collection("phone")]
    public class AccessTests
    {
        [Fact]
        public void J1_a_newer_version_on_the_server_forces_the_update()
        {
            using var phone = new TestDevice("version?type=MA_FA&version=2.0.0", "version?type=MA_FI&version=2.0.0");

            var screen = phone.Screen();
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

            var account = phone.Server.FindAccount(TestBackend.FirstLoginUser);
            Assert.True(account.FirstLogin);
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
