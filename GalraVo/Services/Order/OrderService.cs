/*
 * Builds request parameter lists for placing, modifying and cancelling plain and conditional
 * orders, and sends them through the injected request provider to paths under one controller
 * prefix. Most methods add fixed values such as the INTERNET trading account and the HNX exchange
 * next to the caller's inputs. Each method then calls PostAsync, PutAsync or DeleteAsync and
 * returns the Code of the response. The only state shared between calls is the provider and the
 * prefix, so the methods do not depend on each other's call order.
 */
using System;
using GalraVo.Models.Dto;
using GalraVo.Services.RequestProvider;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using GalraVo.Models;
using GalraVo.Helpers;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Configurations;

namespace GalraVo.Services.Order
{
    /// <summary>
    /// Sends plain and conditional order requests to the gateway's form controller. Every method
    /// catches its exceptions, logs them, and returns -1 (or "-1") instead of throwing.
    /// </summary>
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Every request goes through this provider, and each method reads only the Code of the
        /// response it returns.
        /// </summary>
        private readonly IRequestProviderFG _request;
        private readonly string _controller;

        public OrderService(IRequestProviderFG requestProvider)
        {
            _request = requestProvider;
            // The prefix is read once and stored in a readonly field, so a later change to the
            // settings does not reach this instance.
            _controller = FuturesGatewaySettings.Instance.Controllers.Form;
        }

        // POST order/{TransType}
        public async Task<long> PlaceOrder(string buySell, string clientCode, string stockCode, string quantity, double price, string priceType)
        {
            try
            {
                // This is awaited before the request is built; its result is not used in this
                // method.
                await IpAddressHelper.GetClientIpAddressAsync();

                // InputFrom and Source get the Android constant only when the platform is Android;
                // every other platform, not just iOS, gets the iOS constant. OrderplacedBy repeats
                // clientCode. Price is passed as a double, while Quantity stays the caller's
                // string.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("TransType", buySell),
                    new RequestParameter("ClientCode", clientCode),
                    new RequestParameter("OrderplacedBy", clientCode),
                    new RequestParameter("TradingAccount", "INTERNET"),
                    new RequestParameter("InputFrom", Device.RuntimePlatform == "Android"?TradingConstants.TradingSource_Android: TradingConstants.TradingSource_iOS),
                    new RequestParameter("StockCode", stockCode),
                    new RequestParameter("Quantity", quantity),
                    new RequestParameter("Price", price),
                    new RequestParameter("PriceType", priceType),
                    new RequestParameter("ProductType", "CASH"),
                    new RequestParameter("MarketSegment", "NORMAL"),
                    new RequestParameter("Source", Device.RuntimePlatform == "Android"?TradingConstants.TradingSource_Android: TradingConstants.TradingSource_iOS),
                    new RequestParameter("IsSuspendOrder", "0"),
                    new RequestParameter("Exchange", "HNX")
                };

                // The order is posted to its transaction type's path, and the response Code is
                // returned as the order id.
                long orderID = (await _request.PostAsync<long>(_controller + "/order/" + buySell, requestParameters)).Code;
                return orderID;
            }
            catch (Exception ex)
            {
                // Exceptions from the IP address lookup above also land here, so a failed lookup
                // makes the whole order return -1 even though no request was sent.
                CrashesHelper.TrackError(ex);
                // -1 tells the caller the request failed; check for it before using the result as
                // an order id.
                return -1;
            }
        }

        // PUT order/{OrderNo}
        public async Task<string> ModifyOrder(string orderID, string inputFrom, string stockCode, string orgquantity, string quantity, string price, string priceType)
        {
            try
            {
                // Unlike PlaceOrder, InputFrom comes from the caller instead of the platform
                // check, and no ClientCode is sent. The order number travels only in the path,
                // while both orgquantity and quantity go in the body.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("TradingAccount", "INTERNET"),
                    new RequestParameter("InputFrom", inputFrom),
                    new RequestParameter("Exchange", "HNX"),
                    new RequestParameter("StockCode", stockCode),
                    new RequestParameter("OrgQuantity", orgquantity),
                    new RequestParameter("Quantity", quantity),
                    new RequestParameter("Price", price),
                    new RequestParameter("PriceType", priceType),
                    new RequestParameter("ProductType", "CASH"),
                    new RequestParameter("MarketSegment", "NORMAL"),
                    new RequestParameter("IsSuspendOrder", "0"),
                };

                // The response Code is returned as a string. A failure returns "-1", not a number.
                string newOrderID = (await _request.PutAsync<string>(_controller + "/order/" + orderID, requestParameters)).Code.ToString() ?? "";
                return newOrderID;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                // This failure value is a string, so a caller must compare the text "-1" rather
                // than a number.
                return "-1";
            }
        }

        // DELETE order/{Orderno}
        public async Task<long> CancelOrder(string orderID, string inputFrom)
        {
            try
            {
                // Only two parameters are sent; the order to cancel is picked by the orderID in
                // the path.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("TradingAccount", "INTERNET"),
                    new RequestParameter("InputFrom", inputFrom)
                };

                // The response Code is returned as the result of the cancel.
                long orderID_Result = (await _request.DeleteAsync<string>(_controller + "/order/" + orderID, requestParameters)).Code;
                return orderID_Result;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                // As in the other methods, -1 here means the request failed and is not a result
                // code from the gateway.
                return -1;
            }
        }

        // POST order_condition
        public async Task<long> ConditionalOrder(bool isOrderBuy, string clientCode, string stockCode, string quantity, double price, double priceCondition, string priceType, string conditionPriceType, double spread, double adjustedPrice, double lossStep, double profitStep)
        {
            try
            {
                // The side is sent as a single letter, so isOrderBuy true gives "B" and false
                // gives "S". OrderplacedBy is the fixed "HNX", not clientCode as in PlaceOrder.
                // The numeric inputs are renamed on the wire: spread is sent as Slide,
                // adjustedPrice as PriceAdjust, lossStep as Stoploss and profitStep as takeprofit.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("buysell", isOrderBuy?"B":"S"),
                    new RequestParameter("ClientCode", clientCode),
                    new RequestParameter("OrderplacedBy", "HNX"),
                    new RequestParameter("TradingAccount", "INTERNET"),
                    new RequestParameter("InputFrom", Device.RuntimePlatform == "Android"?TradingConstants.TradingSource_Android: TradingConstants.TradingSource_iOS),
                    new RequestParameter("Exchange", "HNX"),
                    new RequestParameter("StockCode", stockCode),
                    new RequestParameter("Quantity", quantity),
                    new RequestParameter("Price", price),
                    new RequestParameter("PriceCondition", priceCondition),
                    new RequestParameter("PriceType", priceType),
                    new RequestParameter("ConditionPriceType", conditionPriceType),
                    new RequestParameter("Slide", spread),
                    new RequestParameter("PriceAdjust", adjustedPrice),
                    new RequestParameter("Stoploss", lossStep),
                    new RequestParameter("takeprofit", profitStep),
                    new RequestParameter("ProductType", "CASH"),
                    new RequestParameter("MarketSegment", "NORMAL"),
                    new RequestParameter("Source", Device.RuntimePlatform == "Android"?TradingConstants.TradingSource_Android: TradingConstants.TradingSource_iOS),
                    new RequestParameter("IsSuspendOrder", "0")
                };

                // The response Code of the conditional order request is returned as the
                // transaction id.
                var TranID = (await _request.PostAsync<string>(_controller + "/order_condition/", requestParameters)).Code;
                return TranID;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                // The catch also covers a failed response, so callers cannot tell a gateway error
                // from a local exception by this value.
                return -1;
            }
        }

        // DELETE order_condition
        public async Task<long> CancelConditionalOrder(string clientCode, string tranID)
        {
            try
            {
                // The transaction to cancel is named by TranID in the body, since the path is the
                // fixed "/order_condition/". ConditionalOrder returns its id as a long, so a
                // caller converts it to a string before passing it here.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("ClientCode", clientCode),
                    new RequestParameter("TranID", tranID),
                    new RequestParameter("OrderplacedBy", clientCode),
                    new RequestParameter("TradingAccount", "INTERNET"),
                    new RequestParameter("InputFrom", Device.RuntimePlatform == "Android"?TradingConstants.TradingSource_Android: TradingConstants.TradingSource_iOS)
                };

                // The response Code of the cancel request is returned.
                var TranID_Result = (await _request.DeleteAsync<string>(_controller + "/order_condition/", requestParameters)).Code;
                return TranID_Result;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                // -1 reports a failed cancel, so a caller must check for it before treating the
                // conditional order as removed.
                return -1;
            }
        }
    }
}
