/*
 * Wraps the futures gateway's order-template setup endpoint to list, add, delete and bulk-update
 * templates. All four methods call the same path: the controller segment read once in the
 * constructor, plus "/setup/". They differ only in HTTP verb and payload. Add and delete send
 * name/value request parameters and return the response Code, or -1 when the provider returns
 * null. Update serializes the whole list into one JSON body and reports success as a bool.
 * Exceptions from the request provider reach the caller.
 */
using GalraVo.Configurations;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.RequestProvider;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace GalraVo.Services.Order
{
    public class OrderTemplateService : IOrderTemplateService
    {
        private readonly IRequestProviderFG _request;
        private readonly string _controller;

        public OrderTemplateService(IRequestProviderFG requestProvider)
        {
            _request = requestProvider;
            // The controller path is captured once at construction, so a later change to the
            // settings instance does not affect an existing service.
            _controller = FuturesGatewaySettings.Instance.Controllers.OrderTemplate;
        }

        // GET order-template/setup/
        public async Task<IEnumerable<OrderTemplateModel>> GetListOrderTemplate()
        {
            var response = await _request.GetAsync<IEnumerable<OrderTemplateModel>>(_controller + "/setup/");
            // A null response yields null rather than an empty sequence, so callers must check for
            // it.
            return response?.Data;
        }

        // POST order-template/setup/
        public async Task<long> AddTemplateOrder(string orderType, string symbol, string qty, string price, string profit, string loss, string spread)
        {
            try
            {
                // These strings are the field names sent to the server. The profit, loss and
                // spread arguments go out as ProfitNo, LossNo and VarNo, so renaming a C# argument
                // is harmless but changing these strings changes the request.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("OrderType", orderType),
                    new RequestParameter("Symbol", symbol),
                    new RequestParameter("Qty", qty),
                    new RequestParameter("Price", price),
                    new RequestParameter("ProfitNo", profit),
                    new RequestParameter("LossNo", loss),
                    new RequestParameter("VarNo", spread),
                };
                var response = await _request.PostAsync<OrderTemplateModel>(_controller + "/setup/", requestParameters);
                if (response == null)
                {
                    // -1 separates "no response at all" from whatever Code the server put in a
                    // response.
                    return -1;
                }
                return response.Code;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        // DELETE /order-template/setup/
        public async Task<int> DeleteTemplateOrder(string scoreId)
        {
            try
            {
                // The template to remove is identified only by its Score value.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("Score", scoreId)                  
                };
                var response = await _request.DeleteAsync<OrderTemplateModel>(_controller + "/setup/", requestParameters);
                if (response == null)
                {
                    return -1;
                }
                return response.Code;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        // PUT /order-template/setup
        public async Task<bool> UpdateListOrderTemplate(ObservableCollection<OrderTemplateModelExtend> orderTemplateList)
        {
            try
            {
                var templateOrders = new ObservableCollection<OrderTemplateModelPut>();
                foreach (var item in orderTemplateList)
                {
                    // Each extended model is flattened into the PUT shape, with Quantity and
                    // Spread renamed to the Qty and VarNo fields.
                    templateOrders.Add(new OrderTemplateModelPut
                    {
                        Symbol = item.Symbol,
                        Score = item.Score.ToString() ?? "",
                        LossNo = item.LossNo,
                        OrderType = item.OrderType,
                        Price  = item.Price,
                        ProfitNo = item.ProfitNo,
                        Qty = item.Quantity,
                        VarNo = item.Spread
                    });
                }

                // The serialized array is wrapped by hand in an object under the TemplateOrder
                // key, so two items give {"TemplateOrder":[{...},{...}]}.
                string requestBody = "{\"TemplateOrder\":" + JsonConvert.SerializeObject(templateOrders) + "}";
                var response = await _request.PutAsync<OrderTemplateModelExtend>(_controller + "/setup/", requestBody);

                if (response == null)
                {
                    return false;
                }

                // Success needs a non-null Data payload with an ErrorCode of 0. A response without
                // Data counts as failure.
                return response.Data != null && response.Data.ErrorCode == 0;

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Flat shape for the PUT body. Its property names become the JSON keys, so they must match
        /// the fields the server reads.
        /// </summary>
        public class OrderTemplateModelPut
        {
            public string OrderType { get; set; }
            public string Symbol { get; set; }
            public string Qty { get; set; }
            public string Price { get; set; }
            public string ProfitNo { get; set; }
            public string LossNo { get; set; }
            public string VarNo { get; set; }
            public string Score { get; set; }
        }
    }
}
