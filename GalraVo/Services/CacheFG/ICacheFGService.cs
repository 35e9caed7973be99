/*
 * Declares asynchronous fetches of the stock information list and the error code list as DTO
 * lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models.Dto;

namespace GalraVo.Services.CacheFG
{
    public interface ICacheFGService
    {
        Task<IList<StockInfoDto>> GetListStockInfo();
        Task<IList<ErrorCodeDto>> GetListErrorCode();
    }
}
