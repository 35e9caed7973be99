/*
 * Holds Pro_Scrip, Pro_Exchange and Pro_ASpecialRate as strings for one scrip.
 */
namespace GalraVo.Models
{
    public class ProInfo
    {
        public string Pro_Scrip { get; set; }
        public string Pro_Exchange { get; set; }
        public string Pro_ASpecialRate { get; set; }
        
    }
}
