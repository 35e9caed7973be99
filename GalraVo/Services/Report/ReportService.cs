/*
 * Fetches futures report data from the gateway's report controller through the shared request
 * provider, with one GET call per method. Each method builds its query parameters, mostly using
 * ALL as a catch-all value, and appends an action name to the configured controller path. It then
 * unwraps the response's Data. Most methods return its Table list, while a few return the first
 * row or the whole payload. Every method returns null when the response or its Data is null.
 */
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Models.Dto.Sliders;
using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.Services.RequestProvider;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Configurations;

namespace GalraVo.Services.Report
{
    public class ReportService : IReportService
    {
        private readonly IRequestProviderFG _request;
        /// <summary>
        /// Controller path read once from settings at construction; every request uri below is this
        /// path plus a slash and an action name, e.g. "{controller}/profit".
        /// </summary>
        private readonly string _controller;

        public ReportService(IRequestProviderFG requestProvider)
        {
            _request = requestProvider;
            _controller = FuturesGatewaySettings.Instance.Controllers.Report;
        }

        public async Task<PositionsMarginDto> GetPositionsMarginAsync()
        {
            var result =
                await _request.GetAsync<PositionsMarginDto>($"{_controller}/detail");
            // A failed request yields a null response from the provider, so the null-conditional
            // turns that into a null result instead of an exception.
            return result?.Data;
        }

        public async Task<IEnumerable<ProfitLossDto>> GetLossDtoAsync(string fromDate, string toDate)
        {
            // The date strings are passed through unchanged, so their format must already match
            // what the gateway's profit action expects.
            var parameters = new List<RequestParameter>()
            {
                 new RequestParameter("symbol", "ALL"),
                 new RequestParameter("from_date", fromDate),
                 new RequestParameter("to_date", toDate),
            };
            var result = await
           _request.GetAsync<TableObject<IEnumerable<ProfitLossDto>>>(
                $"{_controller}/profit", parameters);
            // The payload wraps rows in a Table property, so a missing Data means no rows and the
            // caller gets null rather than an empty list.
            if (result?.Data != null)
            {
                return result.Data.Table;
            }
            return null;
        }

        public async Task<List<TodayOrdersModel>> GetTodayOrdersAsync()
        {
            // Requests every listed order status in one comma-separated value, so the gateway
            // returns today's orders in all of these states together.
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("symbol", "ALL"),
                new RequestParameter("order_status", "INPROCESS,PARTLY TRADED,REJECTED,MODIFIED,ACCEPTED,TRADED,CANCELLED,EXPIRED,PENDING"),
                new RequestParameter("buy_sell", "ALL"),
                new RequestParameter("user_type", "-1"),
                new RequestParameter("cond_id", "0"),
                new RequestParameter("cond_type", "ALL")
            };
            var result = await
                _request.GetAsync<TableObject<List<TodayOrdersModel>>>(
                    $"{_controller}/client_activity_today", parameters);
            if (result?.Data != null)
            {
                return result.Data.Table;
            }
            return null;
        }

        public async Task<List<TradeResultModel>> GetTradeResultAsync()
        {
            // Asks for trade results across all symbols; user_type -1 is sent as text here.
            var parameters = new List<RequestParameter>()
            {
                 new RequestParameter("symbol", "ALL"),
                 new RequestParameter("user_type", "-1"),
            };
            var result = await
                _request.GetAsync<TableObject<List<TradeResultModel>>>(
                    $"{_controller}/trade_result", parameters);
            if (result?.Data != null)
            {
                return result.Data.Table;
            }
            return null;
        }

        public async Task<IEnumerable<TradedResultHistory>> GetTradedResultHistoryAsync(string fromDate, string toDate)
        {
            // The one local value fills every filter that should match all records, so the only
            // real filters are the two dates.
            string symbol = "ALL";
            var parameters = new List<RequestParameter>()
            {
                 new RequestParameter("symbol", symbol),
                 new RequestParameter("trans_type",symbol),
                 new RequestParameter("from_date", fromDate),
                 new RequestParameter("to_date", toDate),
                 new RequestParameter("buy_sell", symbol),
                 new RequestParameter("broker_id", symbol),
                 new RequestParameter("branch", symbol),
                 new RequestParameter("uesr_mame", symbol),
                 new RequestParameter("cost_center", symbol),
                 new RequestParameter("sub_cost", symbol),
                 new RequestParameter("user_type", -1),
            };
            var result = await
           _request.GetAsync<TableObject<IEnumerable<TradedResultHistory>>>(
                $"{_controller}/trade_log", parameters);
            if (result?.Data != null)
            {
                return result.Data.Table;
            }
            return null;
        }

        public async Task<IEnumerable<OrderHistoryObj>> GetOrderHistoryAsync(string fromDate, string toDate, string orderStatus)
        {
            string symbol = "ALL";
            // Same catch-all pattern as the trade log, with orderStatus as the only filter besides
            // the dates; the caller picks which statuses to include.
            var parameters = new List<RequestParameter>()
            {
                 new RequestParameter("symbol", symbol),
                 new RequestParameter("trans_type", symbol),
                 new RequestParameter("order_status", orderStatus),
                 new RequestParameter("from_date", fromDate),
                 new RequestParameter("to_date", toDate),
                 new RequestParameter("buy_sell", symbol),
                 new RequestParameter("trading_account", symbol),
                 new RequestParameter("market_segment", symbol),
                 new RequestParameter("uesr_mame", symbol),
                 new RequestParameter("cost_center", symbol),
                 new RequestParameter("sub_cost", symbol),
                 new RequestParameter("user_type", -1),
                 new RequestParameter("cond_id","0"),
                 new RequestParameter("cond_type", symbol),
            };
            var result = await
           _request.GetAsync<TableObject<IEnumerable<OrderHistoryObj>>>(
                $"{_controller}/client_activity_range", parameters);
            if (result?.Data != null)
            {
                return result.Data.Table;
            }
            return null;
        }

        public async Task<AssetPositionDto> GetAssetPositionAsync()
        {
            var result =
                await _request.GetAsync<AssetPositionDto>($"{_controller}/curr_margin");
            // Unlike the table methods, the margin data is returned as a single object with no
            // Table wrapper.
            if (result != null && result.Data != null)
            {
                return result.Data;
            }
            return null;
        }

        public async Task<IEnumerable<PendingOrderDto>> GetPendingOrders()
        {
            var parameters = new List<RequestParameter>()
            {
                 new RequestParameter("symbol","ALL"),
                 new RequestParameter("exchange","HNX"),
                 new RequestParameter("trading_account","INTERNET"),
                 new RequestParameter("sort_by", "TIME"),
                 new RequestParameter("sort_order", $"{{SortOrder}}"),
            };
            // Deserialized as PendingOrder, whose Data carries the Table of pending orders that is
            // returned.
            var result =
                await _request.GetAsync<PendingOrder>($"{_controller}/client_activity", parameters);
            if (result != null && result.Data != null)
            {
                return result.Data.Table;
            }
            return null;
        }

        public async Task<AssetFutureDto> GetReportCash()
        {
            var result =
                await _request.GetAsync<AssetFutureDtoTemplate>($"{_controller}/cash");
            if (result != null && result.Data != null)
            {
                // The cash report comes back as a table, but only its first row is used, e.g. a
                // table of two rows returns the first one.
                var data = result.Data.Table;
                // An empty or missing table gives null instead of throwing from ElementAt.
                if (data != null && data.Any())
                {
                    return data.ElementAt(0);
                }
            }
            return null;
        }

        public async Task<IEnumerable<PositionDto>> GetOrderPosition(string stockCode = null)
        {
            // Built even when stockCode is null, but only sent when it has text.
            var parameters = new List<RequestParameter>()
            {
                 new RequestParameter("symbol", stockCode)
            };
            // With no stock code, null parameters are passed, so the provider adds no query string
            // and the gateway returns positions for all symbols.
            var result = await _request.GetAsync<PositionDtoTemplate>($"{_controller}/order_position", string.IsNullOrEmpty(stockCode) ? null : parameters);
            return result?.Data?.Table;
        }

        public async Task<PendingOrder> GetAutoPendingOrders(string login = "1")
        {
            try
            {
                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("symbol","ALL"),
                    new RequestParameter("login",login)
                };
                var result =
                    await _request.GetAsync<PendingOrder>($"{_controller}/client_activity_auto", parameters);
                if (result != null && result.Data != null)
                {
                    // Returns the whole PendingOrder payload, not just its table, so callers can
                    // read any other fields it holds.
                    return result.Data;
                }
                return null;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public async Task<DetailPendingOrderDto> GetDetailPendingOrders(string OrderID, string TranID)
        {
            try
            {
                var parameters = new List<RequestParameter>()
                {
                     new RequestParameter("tran_id", TranID),
                     new RequestParameter("order_id", OrderID)
                };
                var result =
                    await _request.GetAsync<DetailPendingOrder>($"{_controller}/client_activity_detail", parameters);
                if (result != null && result.Data != null)
                {
                    // Only the first detail row is returned; an empty table gives null.
                    return (result.Data.Table.ToList().Count > 0) ? result.Data.Table.ToList()[0] : null;
                }
                return null;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
