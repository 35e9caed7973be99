/*
 * Carries two rate values, both kept as raw strings.
 */
namespace GalraVo.Models
{
    public class MarProRate
    {
        public string aprorate { get; set; }
        public string arightmorrate { get; set; }
    }
}
