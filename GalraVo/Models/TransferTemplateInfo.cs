/*
 * Holds one saved transfer template, with receiver account, bank, branch and city fields plus
 * created and updated times, all as strings.
 */
namespace GalraVo.Models
{
    public class TransferTemplateInfo
    {
        public string tblID { get; set; }
        public string TemplateName { get; set; }
        public string ClientCode { get; set; }
        public string AccountRcv { get; set; }
        public string AccountRcvName { get; set; }
        public string BankRcvName { get; set; }
        public string Clear_Code { get; set; }
        public string CreatedTime { get; set; }
        public string UpdatedTime { get; set; }
        /// <summary>
        /// BRANCHNAME, CITYCODE and BANKCODE sit beside BankBranchName and Clear_Code, and TempName
        /// and TempAccountName beside TemplateName and AccountRcvName; nothing here keeps the
        /// related fields in step.
        /// </summary>
        public string BRANCHNAME { get; set; }
        public string CITYCODE { get; set; }
        public string BANKCODE { get; set; }
        public string BankBranchName { get; set; }
        public string TempName { get; set; }
        public string TempAccountName { get; set; }
        
    }
}
