/*
 * Pairs a numeric language id with a culture name string.
 */
namespace GalraVo.Configurations
{
    public class LanguageCulture
    {
        public int Id { get; set; }
        public string CultureName { get; set; }
    }
}
