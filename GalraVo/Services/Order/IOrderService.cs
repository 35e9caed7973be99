/*
 * Declares order placement, modification and cancellation, conditional orders, and a separate
 * service for stored order templates. Most order calls return a long, while ModifyOrder returns a
 * string and template deletion an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models.Dto;

namespace GalraVo.Services.Order
{
    public interface IOrderService
    {
        /// <summary>
        /// Quantity is passed as a string but price as a double; buySell and priceType are
        /// free-form strings.
        /// </summary>
        Task<long> PlaceOrder(string buySell, string clientCode, string stockCode, string quantity, double price, string priceType);

        Task<string> ModifyOrder(string orderID, string inputFrom, string stockCode, string orgquantity, string quantity, string price, string priceType);
        
        Task<long> CancelOrder(string orderID, string inputFrom);

        /// <summary>
        /// Unlike PlaceOrder, the side is a bool, and the call also takes a condition price,
        /// spread, adjusted price and loss and profit steps.
        /// </summary>
        Task<long> ConditionalOrder(bool isOrderBuy, string clientCode, string stockCode, string quantity, double price, double priceCondition, string priceType, string conditionPriceType, double spread, double adjustedPrice, double lossStep, double profitStep);

        Task<long> CancelConditionalOrder(string clientCode, string tranID);
    }

    public interface IOrderTemplateService
    {
        Task<IEnumerable<OrderTemplateModel>> GetListOrderTemplate();

        Task<long> AddTemplateOrder(string orderType, string symbol, string qty, string price, string profit, string loss, string spread);

        Task<int> DeleteTemplateOrder(string scoreId);

        /// <summary>
        /// Takes the whole observable template collection at once and reports the outcome as a
        /// bool.
        /// </summary>
        Task<bool> UpdateListOrderTemplate(System.Collections.ObjectModel.ObservableCollection<Models.OrderTemplateModelExtend> orderTemplateList);
    }
}
