using Xunit;

namespace GalraVo.Tests
{
    [Collection("phone")]
    public class StartTests
    {
        [Fact]
        public void App_starts_on_the_login_page_with_its_fields()
        {
            using var phone = new TestDevice();

            var screen = phone.Screen();

            Assert.Contains("(LoginPage)", screen);
            Assert.Contains("[CustomEntry UserEntry]", screen);
            Assert.Contains("[CustomEntry PasswordEntry]", screen);
            phone.Phone.Type("UserEntry", "C000123");
            Assert.Contains("[CustomEntry UserEntry] \"C000123\"", phone.Screen());
        }
    }
}
