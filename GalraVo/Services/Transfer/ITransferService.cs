/*
 * Declares money transfer operations: reading maximum margin and cash, getting a fee for a
 * quantity and transfer type, adding a transfer order that takes a fee amount, listing transfers
 * by date range and cancelling one.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GalraVo.Models;
using GalraVo.Models.Dto;

namespace GalraVo.Services.Transfer
{
    public interface ITransferService
    {
        Task<MaxMargin> GetMaxMargin();
        
        Task<AccountCashInfo> GetCash();

        Task<long> GetFee(long quantity, string transType);

        Task<long> AddOrder(long feeAmount, string productType, long quantity, string transInfo);

        Task<IEnumerable<MoneyTransferHistoryDto>> GetTransferListAsync(string fromDate, string toDate);

        Task<long> CancelTransferAsync(string tranId, string type);
    }
}
