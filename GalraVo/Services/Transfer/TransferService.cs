/*
 * Wraps the money-transfer endpoints of the futures gateway through IRequestProviderFG, under the
 * controller path taken from FuturesGatewaySettings. The methods query the maximum margin, cash,
 * fee and transfer history, and they place or cancel transfer orders. Each maps a missing response
 * to a simple default: null for objects, and -1 for numeric results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Models.StockGatewayModel;
using GalraVo.Services.RequestProvider;

namespace GalraVo.Services.Transfer
{
    public class TransferService : ITransferService
    {
        private readonly IRequestProviderFG _request;
        string _controller;

        public TransferService(IRequestProviderFG request)
        {
            _request = request;
            _controller = FuturesGatewaySettings.Instance.Controllers.Transfer;
        }

        public async Task<MaxMargin> GetMaxMargin()
        {
            var viewModels = await _request.GetAsync<MaxMargin>(_controller + "/maxmargin", null);
            return viewModels?.Data;
        }

        public async Task<AccountCashInfo> GetCash()
        {
            // The cash endpoint returns a table of rows, and only the first row is used.
            var viewModels = await _request.GetAsync<TableModel<IEnumerable<AccountCashInfo>>>(_controller + "/cash", null);
            // A null response, null data or an empty table all give null.
            if (viewModels == null || viewModels.Data == null || !viewModels.Data.Table.Any())
            {
                return null;
            }
            return viewModels.Data.Table.ElementAt(0);
        }

        /// <summary>
        /// Posts the quantity and transfer type to the fee endpoint and parses the returned text as
        /// a long.
        /// </summary>
        public async Task<long> GetFee(long quantity, string transType)
        {
            string transTypeGw = "";
            if (transType == "3")
            {
                transTypeGw = "3";
            }
            else if (transType == "4")
            {
                transTypeGw = "4";
            }
            else
            {
                transTypeGw = transType;
            }

            var parameters = new List<RequestParameter>
            {
                new RequestParameter("Quantity", quantity),
                new RequestParameter("TranType", transTypeGw)
            };
            ResponseModel<string> viewModels =
                await _request.PostAsync<string>(_controller + "/fee", parameters);

            if (viewModels == null)
            {
                return -1;
            }
            else
            {
                // For example, Data "15000" returns 15000. Empty or null Data returns -1, while
                // text that is not a number makes long.Parse throw to the caller.
                return string.IsNullOrEmpty(viewModels.Data) ? -1 : long.Parse(viewModels.Data);
            }
        }

        /// <summary>
        /// Places a transfer order. The bank and receiver fields come from TradingConstants, and
        /// MoneyType "1", TransSTT "1" and TransType "2" are fixed. Only the fee, product type,
        /// quantity and info text come from the caller.
        /// </summary>
        public async Task<long> AddOrder(long feeAmount, string productType,
            long quantity, string transInfo)
        {
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("BankRcvBranch", TradingConstants.Transfer_BankRcvBranch),
                new RequestParameter("BankRcvCode", TradingConstants.Transfer_RcvClearCode),
                new RequestParameter("BankRcvName", TradingConstants.Transfer_RcvName),
                new RequestParameter("BankRcvPro", TradingConstants.Transfer_BankRcvProvince),
                new RequestParameter("BankTrans", TradingConstants.Transfer_BankTrans),
                new RequestParameter("BankTransAdd", TradingConstants.Transfer_BankTransAdd),
                new RequestParameter("BankTransRcvAdd", TradingConstants.Transfer_BankRcvAdd),
                new RequestParameter("FeeAmount", feeAmount),
                new RequestParameter("MoneyType", "1"),
                new RequestParameter("ProductType", productType),
                new RequestParameter("QTY", quantity),
                new RequestParameter("ReceiverAcc", TradingConstants.Transfer_RcvAcc),
                new RequestParameter("ReceiverName", TradingConstants.Transfer_RcvName),
                new RequestParameter("TransInfo", transInfo),
                new RequestParameter("TransSTT", "1"),
                new RequestParameter("TransType", "2")
            };
            var viewModels = await _request.PostAsync<object>(_controller + "/order", parameters);

            // Returns the gateway's response Code, or -1 when no response model comes back.
            return viewModels?.Code ?? -1;
        }

        /// <summary>
        /// The date strings are sent exactly as given, with no parsing or formatting here.
        /// </summary>
        public async Task<IEnumerable<MoneyTransferHistoryDto>> GetTransferListAsync(
            string fromDate, string toDate)
        {
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("from_date", fromDate),
                new RequestParameter("to_date", toDate)
            };

            var viewModel = await _request.GetAsync<MoneyTransferHistoryData>(_controller + "/order", parameters);

            if (viewModel != null && viewModel.Data != null)
            {
                return viewModel.Data.Table;
            }

            return null;
        }

        /// <summary>
        /// Sends the transfer id and type to the order endpoint as a DELETE. Returns the response
        /// Code, or -1 when no model is returned.
        /// </summary>
        public async Task<long> CancelTransferAsync(string tranId, string type)
        {
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("TranID", tranId),
                new RequestParameter("Type", type),
            };

            var viewModel = await _request.DeleteAsync<object>(_controller + "/order", parameters);

            if (viewModel == null)
            {
                return -1;
            }

            return viewModel.Code;
        }
    }
}
