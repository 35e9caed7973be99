/*
 * Declares asynchronous report queries: positions and margin, profit and loss, today's orders and
 * trades, trade and order history, asset and cash positions, and pending orders. Date ranges and
 * order status are passed as strings.
 */
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Models.Dto.Sliders;
using GalraVo.Models.Dto.Sliders.Pending;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraVo.Services.Report
{
    public interface IReportService
    {
        Task<PositionsMarginDto> GetPositionsMarginAsync();

        Task<IEnumerable<ProfitLossDto>> GetLossDtoAsync(string fromDate, string toDate);

        Task<List<TodayOrdersModel>> GetTodayOrdersAsync();

        Task<List<TradeResultModel>> GetTradeResultAsync();

        Task<IEnumerable<TradedResultHistory>> GetTradedResultHistoryAsync(string fromDate, string toDate);

        Task<IEnumerable<OrderHistoryObj>> GetOrderHistoryAsync(string fromDate, string toDate, string orderStatus);

        Task<AssetPositionDto> GetAssetPositionAsync();

        Task<IEnumerable<PendingOrderDto>> GetPendingOrders();

        Task<AssetFutureDto> GetReportCash();

        Task<IEnumerable<PositionDto>> GetOrderPosition(string stockCode);

        /// <summary>
        /// login defaults to the string "1" when the caller omits it.
        /// </summary>
        Task<PendingOrder> GetAutoPendingOrders(string login = "1");

        /// <summary>
        /// Pending order detail is looked up by both an order ID and a transaction ID.
        /// </summary>
        Task<DetailPendingOrderDto> GetDetailPendingOrders(string OrderID, string TranID);

    }
}
