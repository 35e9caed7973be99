/*
 * Sets and reads the culture used for localized strings.
 */
using System.Reflection;
using System.Resources;
using System.Threading;
using GalraVo.Resources;

namespace GalraVo.Helpers
{
    public class LocalizationResourceHelper
    {
        /// <summary>
        /// Sets both the thread UI culture and AppResources.Culture, so resource lookups and
        /// GetValue use the same culture.
        /// </summary>
        public static void SetCulture(System.Globalization.CultureInfo language)
        {
            Thread.CurrentThread.CurrentUICulture = language;
            AppResources.Culture = language;  // use for resx files
        }

        /// <summary>
        /// Reads with the culture chosen by SetCulture.
        /// </summary>
        public static string GetValue(string text, string ResourceId)
        {
            // ResourceId is the resource base name, looked up in the assembly that contains
            // TranslateExtension.
            var temp = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            return temp.GetString(text, CurrentCulture);
        }

        /// <summary>
        /// AppResources.Culture takes priority; the thread UI culture is used only when it is null.
        /// </summary>
        public static System.Globalization.CultureInfo CurrentCulture =>
            AppResources.Culture ?? Thread.CurrentThread.CurrentUICulture;
    }
}
