/*
 * Escapes & and < as XML entities; & is replaced first so the & inside &lt; is not escaped again.
 */
namespace GalraVo.Helpers
{
    public class PasswordHepler
    {
        public static string ValidatePassword(string password)
        {
            return password.Replace("&", "&amp;").Replace("<", "&lt;");
        }
    }
}
