namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One money transfer request: its id, time, kind, amount and status.
    /// </summary>
    public class MoneyTransferHistoryDto
    {
        public string TranID { get; set; }

        public string TransTime { get; set; }

        public string TransType { get; set; }

        public string Qty { get; set; }

        public string Status { get; set; }

        public string TransStt { get; set; }
    }
}
