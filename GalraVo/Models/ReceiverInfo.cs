/*
 * Defines three string-only records: ReceiverInfo for a receiving account with bank, identity and
 * quantity fields, BranchInfo for a bank branch, and ProvinceInfo for a city. They share field
 * names such as ClearCode, CityCode and BankCode, but no code here links one record to another.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class ReceiverInfo
    {
        public string TblId { get; set; }
        public string Account { get; set; }
        public string AccountName { get; set; }
        public string BankName { get; set; }
        public string BankProvinceCode { get; set; }
        public string BankAddr { get; set; }
        public string IdNo { get; set; }
        public string DateIssue { get; set; }
        public string PlaceIssue { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        /// <summary>
        /// MaxQty, MinQty and TransQty are strings, and comparing them without parsing orders text,
        /// so "500" would rank above "1000".
        /// </summary>
        public string MaxQty { get; set; }
        public string MinQty { get; set; }
        public string TransQty { get; set; }
        public string Description { get; set; }
        public string ClearCode { get; set; }
        public string NewBankCode { get; set; }
        public string NewProvinceCode { get; set; }
        public string NewBranchName { get; set; }
    }

    public class BranchInfo
    {
        public string Id { get; set; }
        public string BranchName { get; set; }
        public string ClearCode { get; set; }
        public string CityCode { get; set; }
        public string BankCode { get; set; }
    }

    public class ProvinceInfo
    {
        public string Id { get; set; }
        public string CityCode { get; set; }
        public string CityName { get; set; }
    }
}
