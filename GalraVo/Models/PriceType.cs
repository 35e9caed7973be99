/*
 * Plain holder for a single price type string.
 */
namespace GalraVo.Models
{
    public class PriceType
    {
        public string Type { get; set; }
    }
}
