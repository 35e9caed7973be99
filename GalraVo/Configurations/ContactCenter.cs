/*
 * Plain data holder for a contact center: an id, two name variants suffixed _VI and _EN, and a
 * contact number.
 */
namespace GalraVo.Configurations
{
    public class ContactCenter
    {
        public string Id { get; set; }
        public string CenterName_VI { get; set; }
        public string CenterName_EN { get; set; }
        public string ContactNumber { get; set; }
    }
}
