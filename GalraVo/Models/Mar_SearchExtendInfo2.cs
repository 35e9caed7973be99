/*
 * Holds a smaller string-only record identified by Extend_aMarNum that keeps old and new values
 * side by side, such as Extend_aChargeRate with Extend_aChargeRateNew and Extend_aStartDate with
 * Extend_aStartDateNew.
 */
namespace GalraVo.Models
{
    public class Mar_SearchExtendInfo2
    {
        public string Extend_aMarNum { get; set; }
        public string Extend_aSecAbb { get; set; }
        public string Extend_aChargeRate { get; set; }
        public string Extend_aChargeRateNew { get; set; }
        public string Extend_aStartDate { get; set; }
        public string Extend_aEndDate { get; set; }
        public string Extend_aStartDateNew { get; set; }
        public string Extend_aEndDateNew { get; set; }
        public string Extend_aDayCount { get; set; }
        public string Extend_aMarAmount { get; set; }
        public string Extend_aFeeAmount { get; set; }
        public string Extend_aMarRate { get; set; }
        /// <summary>
        /// Extend_aWarnRate and Extend_aDealRate are plain strings, and nothing here keeps them in
        /// any order relative to Extend_aMarRate.
        /// </summary>
        public string Extend_aWarnRate { get; set; }
        
        public string Extend_aDealRate { get; set; }
    }
}
