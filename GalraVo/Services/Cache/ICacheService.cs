/*
 * Declares asynchronous lookups of cached price orders for one stock code and of the account error
 * code list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;
using GalraVo.Models.Configurations;

namespace GalraVo.Services.Cache
{
    public interface ICacheService
    {
        Task<IEnumerable<CachePriceOrder>> GetCachePrice(string StockCode);
        Task<IEnumerable<AccountErrorCodeInfo>> GetAccountErrorCode();
    }
}
