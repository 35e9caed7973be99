/*
 * Holds one record identified by Mar_aMarNum, with its dates, quantities, charges and amounts all
 * kept as strings.
 */
namespace GalraVo.Models
{
    public class Mar_SearchPayInfo
    {
        public string Mar_aMarNum { get; set; }
        public string Mar_aStartDate { get; set; }
        public string Mar_aEndDate { get; set; }
        public string Mar_aSecAbb { get; set; }
        public string Mar_aStartQuantity { get; set; }
        public string Mar_aChargeRate { get; set; }
        public string Mar_aMinDate { get; set; }
        public string Mar_alevel { get; set; }
        public string Mar_acharge { get; set; }
        /// <summary>
        /// Mar_SoCKDangDatBan through Mar_TienTraHTVBangTienChoThanhToan are separate string
        /// fields, and none is derived from another here, so any total must be computed by the
        /// caller.
        /// </summary>
        public string Mar_SoCKDangDatBan { get; set; }
        public string Mar_aStartMarAmount { get; set; }
        public string Mar_TienTraHTVDaThanhToan { get; set; }
        public string Mar_TienBanCKTraHTVChoThanhToan { get; set; }
        public string Mar_TienTraHTVBangTienChoThanhToan { get; set; }
        public string Mar_aMarAmount { get; set; }
        public string Mar_amincharge { get; set; }
        public string Mar_aMarRate { get; set; }
        /// <summary>
        /// Mar_aDateCount is text like the rest, so parse it before any arithmetic.
        /// </summary>
        public string Mar_aDateCount { get; set; }
    }
}
