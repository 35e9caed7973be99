namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Open and pending quantities of one contract; a net position has one open side at zero.
    /// </summary>
    public class PositionsDto
    {
        public string StockCode { get; set; }
        public long OpenBuy { get; set; }
        public long OpenSell { get; set; }
        public long PendingBuy { get; set; }
        public long PendingSell { get; set; }
        public double PriorClosePrice { get; set; }
        public double VMLoss { get; set; }

        /// <summary>
        /// Computed, not sent: only a row with an open quantity can be closed.
        /// </summary>
        public bool IsShowClosePosition => OpenBuy != 0 || OpenSell != 0;

        /// <summary>
        /// Computed, not sent, for the rows that show the position as a whole (the quick panel's
        /// open positions): the contract, whether it is long (a buy), and its open quantity.
        /// </summary>
        public string Symbol => StockCode;
        public bool IsBuy => OpenBuy != 0;
        public long Quantity => OpenBuy != 0 ? OpenBuy : OpenSell;
    }
}
