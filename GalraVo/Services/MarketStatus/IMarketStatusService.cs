/*
 * Declares one asynchronous call that returns the market status as a DTO.
 */
using System.Threading.Tasks;
using GalraVo.Models.Dto;

namespace GalraVo.Services.MarketStatus
{
    public interface IMarketStatusService
    {
        Task<MarketStatusModelDto> GetMarketStatus();
    }
}
