/*
 * Holds one record identified by Extend_aMarNum, with every field a string. The fields come in
 * families: starting figures such as Extend_aStartQuantity, Extend_aStartPrice and
 * Extend_aStartMarAmount, the same figures without the Start prefix, and numbered date and rate
 * variants such as Extend_aStartDate1, Extend_aStartDate2, Extend_aChargeRate1 and
 * Extend_aChargeRate2.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class Mar_SearchExtendInfo
    {
        public string Extend_aMarNum { get; set; }
        public string Extend_aStartDate { get; set; }
        public string Extend_aEndDate { get; set; }
        /// <summary>
        /// The numbered variants are separate properties with no link in code, so setting
        /// Extend_aStartDate leaves Extend_aStartDate1 and Extend_aStartDate2 unchanged.
        /// </summary>
        public string Extend_aStartDate1 { get; set; }
        public string Extend_aEndDate1 { get; set; }

        public string Extend_aDPID { get; set; }
        public string Extend_aSecAbb { get; set; }
        public string Extend_aStartQuantity { get; set; }
        public string Extend_aStartPrice { get; set; }
        public string Extend_aStartValue { get; set; }
        public string Extend_aStartMarRate { get; set; }
        public string Extend_aStartMarAmount { get; set; }

        public string Extend_aQuantity { get; set; }
        public string Extend_aPrice { get; set; }
        public string Extend_aValue { get; set; }
        public string Extend_aMarRate { get; set; }
        public string Extend_aMarAmount { get; set; }
        public string Extend_aMarAmount1 { get; set; }
        public string Extend_aChargeRate { get; set; }

        public string Extend_aCharge { get; set; }
        public string Extend_aNote { get; set; }
        public string Extend_aStateText { get; set; }
        public string Extend_aChargeRate1 { get; set; }
        public string Extend_aChargeRate2 { get; set; }
        public string Extend_aMinDate { get; set; }
        public string Extend_aMinCharge { get; set; }
        public string Extend_HoldingQuantity { get; set; }
        /// <summary>
        /// Extend_aExtendable and Extend_ExtendDays are strings, so they are compared as text
        /// unless parsed first.
        /// </summary>
        public string Extend_aExtendable { get; set; }
        public string Extend_ExtendDays { get; set; }
        
        public string Extend_aEndDate2 { get; set; }
        public string Extend_aStartDate2 { get; set; }
        public string Extend_aNewChargeRate { get; set; }
        public string Extend_aDayCount { get; set; }
        
        public string Extend_aFeeAmount { get; set; }
    }
}
