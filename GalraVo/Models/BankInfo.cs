/*
 * Holds one bank's identifier, code and display name as strings.
 */
namespace GalraVo.Models
{
    public class BankInfo
    {
        public string Id { get; set; }

        public string BankCode { get; set; }

        public string BankName { get; set; }
    }
}
