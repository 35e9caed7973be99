/*
 * Declares one asynchronous call that returns the list of chart objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models.Dto;

namespace GalraVo.Services.Chart
{
    public interface IChartService
    {
        Task<IEnumerable<ChartObjDto>> GetListStockChartAsync();
    }
}
