/*
 * Stores per-exchange order parameters as doubles: two quantity steps, a maximum quantity and
 * three price steps, with no validation of any of them.
 */
namespace GalraVo.Configurations
{
    public class ExchangeOrderRegulation
    {
        public string Exchange { get; set; }
        public double QuantityStep { get; set; }
        public double QuantityStepOdd { get; set; }
        public double QuantityMax { get; set; }
        public double PriceStep { get; set; }
        public double PriceStep1 { get; set; }
        public double PriceStep2 { get; set; }

    }
}
