namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One row of the profit and loss report: a contract's quantities and prices on a trading day.
    /// </summary>
    public class ProfitLossDto
    {
        public string ClientCode { get; set; }
        public string StockCode { get; set; }
        public string TradingDate { get; set; }
        public double OpenBuy { get; set; }
        public double OpenSell { get; set; }
        public double PriorClosePrice { get; set; }
        public double IntradayBuy { get; set; }
        public double IntradayBuyAvgPrice { get; set; }
        public double IntradaySell { get; set; }
        public double IntradaySellAvgPrice { get; set; }
        public double CloseBuy { get; set; }
        public double CloseSell { get; set; }
        public double CloseBalance { get; set; }
        public double ClosePrice { get; set; }
        public double Profit { get; set; }
        public double Profit2 { get; set; }
    }
}
