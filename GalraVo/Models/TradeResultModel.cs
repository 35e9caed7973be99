/*
 * Adds read-only aliases to TradeResultDto, each returning an inherited string unchanged, such as
 * QtyVal for Qty.
 */
using GalraVo.Models.Dto;

namespace GalraVo.Models
{
    public class TradeResultModel : TradeResultDto
    {
        public string QtyVal => Qty;
        public string OrderVal => OrderId;
        public string TotalValue => TotalVal;
        public string OrderNumberVal => OrderNumber;
        public string TradeVal => TradeNumber;
    }
}
