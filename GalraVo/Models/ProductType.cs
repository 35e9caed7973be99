/*
 * Plain holder pairing a product type string with its value.
 */
namespace GalraVo.Models
{
    public class ProductType
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
